/*
 * One reference argument after env and klass; returns bool.
 */
using System;
using Android.Runtime;


delegate bool _JniMarshal_PPL_Z (IntPtr jnienv, IntPtr klass, IntPtr p0);
