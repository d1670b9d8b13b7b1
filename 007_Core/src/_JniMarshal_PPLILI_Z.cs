/*
 * Env and klass, then reference, int, reference, int; returns bool.
 */
using System;
using Android.Runtime;


delegate bool _JniMarshal_PPLILI_Z (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1, IntPtr p2, int p3);
