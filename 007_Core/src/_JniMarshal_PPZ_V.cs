/*
 * Takes a single bool after env and klass; returns nothing.
 */
using System;
using Android.Runtime;


delegate void _JniMarshal_PPZ_V (IntPtr jnienv, IntPtr klass, bool p0);
