/*
 * No extra arguments with a bool result, as in the isMissingRequiredSplits descriptor.
 */
using System;
using Android.Runtime;


delegate bool _JniMarshal_PP_Z (IntPtr jnienv, IntPtr klass);
