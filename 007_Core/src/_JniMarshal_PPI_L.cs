/*
 * Int argument with a reference result: the shape of cancelInstall and getSessionState.
 */
using System;
using Android.Runtime;


delegate IntPtr _JniMarshal_PPI_L (IntPtr jnienv, IntPtr klass, int p0);
