/*
 * Callback shape taking env, klass and an int, and returning bool.
 */
using System;
using Android.Runtime;


delegate bool _JniMarshal_PPI_Z (IntPtr jnienv, IntPtr klass, int p0);
