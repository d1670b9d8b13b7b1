/*
 * Three reference handles and an int after env and klass; returns bool.
 */
using System;
using Android.Runtime;


delegate bool _JniMarshal_PPLLLI_Z (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, int p3);
