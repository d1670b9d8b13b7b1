/*
 * Matches the seven-argument startIntentSenderForResult descriptor; object arguments travel as
 * IntPtr.
 */
using System;
using Android.Runtime;


delegate void _JniMarshal_PPLILIIIL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1, IntPtr p2, int p3, int p4, int p5, IntPtr p6);
