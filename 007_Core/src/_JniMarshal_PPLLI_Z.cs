/*
 * Two references then an int, returning bool, like startConfirmationDialogForResult.
 */
using System;
using Android.Runtime;


delegate bool _JniMarshal_PPLLI_Z (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, int p2);
