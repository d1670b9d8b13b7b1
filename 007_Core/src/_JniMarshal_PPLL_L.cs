/*
 * Two references in and a reference out, as the launchReviewFlow descriptor needs.
 */
using System;
using Android.Runtime;


delegate IntPtr _JniMarshal_PPLL_L (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
