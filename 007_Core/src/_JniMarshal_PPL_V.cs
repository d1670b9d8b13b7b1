/*
 * One reference and no result, matching the registerListener and unregisterListener descriptors.
 */
using System;
using Android.Runtime;


delegate void _JniMarshal_PPL_V (IntPtr jnienv, IntPtr klass, IntPtr p0);
