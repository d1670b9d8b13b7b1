/*
 * Lets a caller supply its own way of launching an IntentSender for a result, through a
 * Java-backed interface with one method. The second StartConfirmationDialogForResult overload of
 * ISplitInstallManager accepts it where the first overload takes an Activity.
 */
using System;
using Android.Runtime;
using Com.Google.Android.Play.Core.Assetpacks;
using Com.Google.Android.Play.Core.Listener;
using Com.Google.Android.Play.Core.Tasks;
using Java.Interop;

namespace Com.Google.Android.Play.Core.Common
{
    [Register("com/google/android/play/core/common/IntentSenderForResultStarter", "", "Com.Google.Android.Play.Core.Common.IIntentSenderForResultStarterInvoker")]
    public interface IIntentSenderForResultStarter : IJavaObject, IDisposable, IJavaPeerable
    {

        /// <summary>
        /// Arguments follow the Java order in the descriptor: IntentSender, int, Intent, three
        /// ints, then Bundle; returns void.
        /// </summary>
        [Register("startIntentSenderForResult", "(Landroid/content/IntentSender;ILandroid/content/Intent;IIILandroid/os/Bundle;)V", "GetStartIntentSenderForResult_Landroid_content_IntentSender_ILandroid_content_Intent_IIILandroid_os_Bundle_Handler:Com.Google.Android.Play.Core.Common.IIntentSenderForResultStarterInvoker, Binding.Google.Play.Core")]
        void StartIntentSenderForResult(global::Android.Content.IntentSender p0, int p1, global::Android.Content.Intent p2, int p3, int p4, int p5, global::Android.OS.Bundle p6);

    }
}
