/*
 * Binds a Java manager with two members. IsMissingRequiredSplits is a read-only property bound to
 * isMissingRequiredSplits, while DisableAppIfMissingRequiredSplits is a method call. Both return a
 * Java boolean, per their ()Z descriptors.
 */
using System;
using Android.Runtime;
using Com.Google.Android.Play.Core.Tasks;
using Java.Interop;

namespace Com.Google.Android.Play.Core.Missingsplits
{
    [Register("com/google/android/play/core/missingsplits/MissingSplitsManager", "", "Com.Google.Android.Play.Core.Missingsplits.IMissingSplitsManagerInvoker")]
    public interface IMissingSplitsManager : IJavaObject, IDisposable, IJavaPeerable
    {
        bool IsMissingRequiredSplits { [Register("isMissingRequiredSplits", "()Z", "GetIsMissingRequiredSplitsHandler:Com.Google.Android.Play.Core.Missingsplits.IMissingSplitsManagerInvoker, Binding.Google.Play.Core")] get; }

        [Register("disableAppIfMissingRequiredSplits", "()Z", "GetDisableAppIfMissingRequiredSplitsHandler:Com.Google.Android.Play.Core.Missingsplits.IMissingSplitsManagerInvoker, Binding.Google.Play.Core")]
        bool DisableAppIfMissingRequiredSplits();

    }
}
