/*
 * Three reference handles in, and one IntPtr reference handle out.
 */
using System;
using Android.Runtime;


delegate IntPtr _JniMarshal_PPLLL_L (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2);
