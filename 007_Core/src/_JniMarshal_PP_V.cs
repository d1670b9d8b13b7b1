/*
 * No extra arguments and no result: the shape of clearListeners.
 */
using System;
using Android.Runtime;


delegate void _JniMarshal_PP_V (IntPtr jnienv, IntPtr klass);
