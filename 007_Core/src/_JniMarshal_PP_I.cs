/*
 * No arguments beyond env and klass; returns a Java int.
 */
using System;
using Android.Runtime;


delegate int _JniMarshal_PP_I (IntPtr jnienv, IntPtr klass);
