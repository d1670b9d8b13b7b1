/*
 * One reference argument with a reference result: the shape of fetch and removePack.
 */
using System;
using Android.Runtime;


delegate IntPtr _JniMarshal_PPL_L (IntPtr jnienv, IntPtr klass, IntPtr p0);
