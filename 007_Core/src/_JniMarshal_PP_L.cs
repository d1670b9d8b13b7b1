/*
 * No extra arguments; returns an IntPtr reference, like requestReviewFlow.
 */
using System;
using Android.Runtime;


delegate IntPtr _JniMarshal_PP_L (IntPtr jnienv, IntPtr klass);
