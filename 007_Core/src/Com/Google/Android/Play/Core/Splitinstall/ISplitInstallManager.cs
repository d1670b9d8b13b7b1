/*
 * Binds the Java SplitInstallManager as a .NET interface, with each member tied by its Register
 * attribute to a Java method and JNI descriptor. Most members return the Play Core Task type,
 * including the SessionStates property. InstalledLanguages, InstalledModules and both
 * StartConfirmationDialogForResult overloads return values directly. Module lists travel as
 * strings, while language lists use Java.Util.Locale, so .NET CultureInfo values must be converted
 * before calling.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Com.Google.Android.Play.Core.Common;
using Com.Google.Android.Play.Core.Listener;
using Com.Google.Android.Play.Core.Tasks;
using Java.Interop;
using Java.Util;


namespace Com.Google.Android.Play.Core.Splitinstall
{
    [Register("com/google/android/play/core/splitinstall/SplitInstallManager", "", "Com.Google.Android.Play.Core.Splitinstall.ISplitInstallManagerInvoker")]
    public interface ISplitInstallManager : IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>
        /// The Java getter returns a java.util.Set, so entries follow set semantics without
        /// duplicates. It is surfaced as an ICollection of strings.
        /// </summary>
        ICollection<string> InstalledLanguages { [Register("getInstalledLanguages", "()Ljava/util/Set;", "GetGetInstalledLanguagesHandler:Com.Google.Android.Play.Core.Splitinstall.ISplitInstallManagerInvoker, Binding.Google.Play.Core")] get; }

        /// <summary>
        /// Same shape as InstalledLanguages: a java.util.Set exposed as ICollection&lt;string&gt;.
        /// </summary>
        ICollection<string> InstalledModules { [Register("getInstalledModules", "()Ljava/util/Set;", "GetGetInstalledModulesHandler:Com.Google.Android.Play.Core.Splitinstall.ISplitInstallManagerInvoker, Binding.Google.Play.Core")] get; }

        /// <summary>
        /// Although this is a property, it returns a Task rather than the states themselves.
        /// </summary>
        Task SessionStates { [Register("getSessionStates", "()Lcom/google/android/play/core/tasks/Task;", "GetGetSessionStatesHandler:Com.Google.Android.Play.Core.Splitinstall.ISplitInstallManagerInvoker, Binding.Google.Play.Core")] get; }

        /// <summary>
        /// CancelInstall and GetSessionState each take a single Java int, per their (I)
        /// descriptors, and return a Task.
        /// </summary>
        [Register("cancelInstall", "(I)Lcom/google/android/play/core/tasks/Task;", "GetCancelInstall_IHandler:Com.Google.Android.Play.Core.Splitinstall.ISplitInstallManagerInvoker, Binding.Google.Play.Core")]
        Task CancelInstall(int p0);

        /// <summary>
        /// The four Deferred methods split by argument type. Module lists hold strings and language
        /// lists hold Java.Util.Locale objects, all passed as java.util.List.
        /// </summary>
        [Register("deferredInstall", "(Ljava/util/List;)Lcom/google/android/play/core/tasks/Task;", "GetDeferredInstall_Ljava_util_List_Handler:Com.Google.Android.Play.Core.Splitinstall.ISplitInstallManagerInvoker, Binding.Google.Play.Core")]
        Task DeferredInstall(IList<string> p0);

        [Register("deferredLanguageInstall", "(Ljava/util/List;)Lcom/google/android/play/core/tasks/Task;", "GetDeferredLanguageInstall_Ljava_util_List_Handler:Com.Google.Android.Play.Core.Splitinstall.ISplitInstallManagerInvoker, Binding.Google.Play.Core")]
        Task DeferredLanguageInstall(IList<Locale> p0);

        [Register("deferredLanguageUninstall", "(Ljava/util/List;)Lcom/google/android/play/core/tasks/Task;", "GetDeferredLanguageUninstall_Ljava_util_List_Handler:Com.Google.Android.Play.Core.Splitinstall.ISplitInstallManagerInvoker, Binding.Google.Play.Core")]
        Task DeferredLanguageUninstall(IList<Locale> p0);

        [Register("deferredUninstall", "(Ljava/util/List;)Lcom/google/android/play/core/tasks/Task;", "GetDeferredUninstall_Ljava_util_List_Handler:Com.Google.Android.Play.Core.Splitinstall.ISplitInstallManagerInvoker, Binding.Google.Play.Core")]
        Task DeferredUninstall(IList<string> p0);

        [Register("getSessionState", "(I)Lcom/google/android/play/core/tasks/Task;", "GetGetSessionState_IHandler:Com.Google.Android.Play.Core.Splitinstall.ISplitInstallManagerInvoker, Binding.Google.Play.Core")]
        Task GetSessionState(int p0);

        /// <summary>
        /// The listener type here is ISplitInstallStateUpdatedListener, a separate interface from
        /// the asset-pack listener, so the two managers do not share listener instances.
        /// </summary>
        [Register("registerListener", "(Lcom/google/android/play/core/splitinstall/SplitInstallStateUpdatedListener;)V", "GetRegisterListener_Lcom_google_android_play_core_splitinstall_SplitInstallStateUpdatedListener_Handler:Com.Google.Android.Play.Core.Splitinstall.ISplitInstallManagerInvoker, Binding.Google.Play.Core")]
        void RegisterListener(ISplitInstallStateUpdatedListener p0);

        /// <summary>
        /// Both overloads share the Java name startConfirmationDialogForResult and differ only in
        /// their second parameter. The JNI descriptor, not the name, selects the Java method, and
        /// both return a Java boolean.
        /// </summary>
        [Register("startConfirmationDialogForResult", "(Lcom/google/android/play/core/splitinstall/SplitInstallSessionState;Landroid/app/Activity;I)Z", "GetStartConfirmationDialogForResult_Lcom_google_android_play_core_splitinstall_SplitInstallSessionState_Landroid_app_Activity_IHandler:Com.Google.Android.Play.Core.Splitinstall.ISplitInstallManagerInvoker, Binding.Google.Play.Core")]
        bool StartConfirmationDialogForResult(SplitInstallSessionState p0, global::Android.App.Activity p1, int p2);

        /// <summary>
        /// Takes an IIntentSenderForResultStarter where the previous overload takes an Activity.
        /// Both end with the same int parameter.
        /// </summary>
        [Register("startConfirmationDialogForResult", "(Lcom/google/android/play/core/splitinstall/SplitInstallSessionState;Lcom/google/android/play/core/common/IntentSenderForResultStarter;I)Z", "GetStartConfirmationDialogForResult_Lcom_google_android_play_core_splitinstall_SplitInstallSessionState_Lcom_google_android_play_core_common_IntentSenderForResultStarter_IHandler:Com.Google.Android.Play.Core.Splitinstall.ISplitInstallManagerInvoker, Binding.Google.Play.Core")]
        bool StartConfirmationDialogForResult(SplitInstallSessionState p0, IIntentSenderForResultStarter p1, int p2);

        /// <summary>
        /// The only member that takes a SplitInstallRequest; it returns a Task rather than an
        /// immediate result.
        /// </summary>
        [Register("startInstall", "(Lcom/google/android/play/core/splitinstall/SplitInstallRequest;)Lcom/google/android/play/core/tasks/Task;", "GetStartInstall_Lcom_google_android_play_core_splitinstall_SplitInstallRequest_Handler:Com.Google.Android.Play.Core.Splitinstall.ISplitInstallManagerInvoker, Binding.Google.Play.Core")]
        Task StartInstall(SplitInstallRequest p0);

        [Register("unregisterListener", "(Lcom/google/android/play/core/splitinstall/SplitInstallStateUpdatedListener;)V", "GetUnregisterListener_Lcom_google_android_play_core_splitinstall_SplitInstallStateUpdatedListener_Handler:Com.Google.Android.Play.Core.Splitinstall.ISplitInstallManagerInvoker, Binding.Google.Play.Core")]
        void UnregisterListener(ISplitInstallStateUpdatedListener p0);

    }
}
