/*
 * The name lists the argument kinds, then the return; Z marks a Java boolean.
 */
using System;
using Android.Runtime;


delegate IntPtr _JniMarshal_PPZ_L (IntPtr jnienv, IntPtr klass, bool p0);
