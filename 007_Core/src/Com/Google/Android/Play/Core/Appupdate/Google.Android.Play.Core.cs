/*
 * Declares a .NET interface that mirrors a Java update-manager interface, so C# code can call it
 * through the Android runtime bridge. Each member carries a Register attribute holding the Java
 * method name, its JNI signature and a connector naming a handler on IAppUpdateManagerInvoker in
 * the Binding.Google.Play.Core assembly. AppUpdateInfo, CompleteUpdate and StartUpdateFlow return
 * a Play Core Task, while the StartUpdateFlowForResult overloads return bool. Listener
 * registration and removal use a matching pair of void methods that take the same listener type.
 */
namespace Com.Google.Android.Play.Core.Appupdate
{
	/// <summary>
	/// The empty second argument means the type itself has no JNI signature. The third names the
	/// invoker type that wraps Java objects handed back as this interface.
	/// </summary>
	[global::Android.Runtime.Register ("com/google/android/play/core/appupdate/AppUpdateManager", "", "Com.Google.Android.Play.Core.Appupdate.IAppUpdateManagerInvoker")]
	public interface IAppUpdateManager : global::Android.Runtime.IJavaObject
	{
		Com.Google.Android.Play.Core.Tasks.Task AppUpdateInfo {
			// The property binds to the Java getter getAppUpdateInfo. Its signature "()L...Task;"
			// takes no arguments and returns a Task object.
			[global::Android.Runtime.Register ("getAppUpdateInfo", "()Lcom/google/android/play/core/tasks/Task;", "GetGetAppUpdateInfoHandler:Com.Google.Android.Play.Core.Appupdate.IAppUpdateManagerInvoker, Binding.Google.Play.Core")]get;
		}

		/// <summary>
		/// A signature of "()" followed by the Task type means CompleteUpdate passes nothing to
		/// Java and returns the Java Task.
		/// </summary>
		[global::Android.Runtime.Register ("completeUpdate", "()Lcom/google/android/play/core/tasks/Task;", "GetCompleteUpdateHandler:Com.Google.Android.Play.Core.Appupdate.IAppUpdateManagerInvoker, Binding.Google.Play.Core")]
		Com.Google.Android.Play.Core.Tasks.Task CompleteUpdate ();

		/// <summary>
		/// The trailing V in the signature marks a void Java method, so RegisterListener returns
		/// nothing.
		/// </summary>
		[global::Android.Runtime.Register ("registerListener", "(Lcom/google/android/play/core/install/InstallStateUpdatedListener;)V", "GetRegisterListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_Handler:Com.Google.Android.Play.Core.Appupdate.IAppUpdateManagerInvoker, Binding.Google.Play.Core")]
		void RegisterListener (Com.Google.Android.Play.Core.Install.IInstallStateUpdatedListener p0);

		/// <summary>
		/// The C# parameters must stay in the same order as the signature's arguments:
		/// AppUpdateInfo, Activity, then AppUpdateOptions.
		/// </summary>
		[global::Android.Runtime.Register ("startUpdateFlow", "(Lcom/google/android/play/core/appupdate/AppUpdateInfo;Landroid/app/Activity;Lcom/google/android/play/core/appupdate/AppUpdateOptions;)Lcom/google/android/play/core/tasks/Task;", "GetStartUpdateFlow_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_Handler:Com.Google.Android.Play.Core.Appupdate.IAppUpdateManagerInvoker, Binding.Google.Play.Core")]
		Com.Google.Android.Play.Core.Tasks.Task StartUpdateFlow (AppUpdateInfo p0, global::Android.App.Activity p1, AppUpdateOptions p2);

		/// <summary>
		/// Four Java overloads share the name startUpdateFlowForResult and differ only by their JNI
		/// signatures. The trailing Z maps the Java boolean result to bool.
		/// </summary>
		[global::Android.Runtime.Register ("startUpdateFlowForResult", "(Lcom/google/android/play/core/appupdate/AppUpdateInfo;Landroid/app/Activity;Lcom/google/android/play/core/appupdate/AppUpdateOptions;I)Z", "GetStartUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_IHandler:Com.Google.Android.Play.Core.Appupdate.IAppUpdateManagerInvoker, Binding.Google.Play.Core")]
		bool StartUpdateFlowForResult (AppUpdateInfo p0, global::Android.App.Activity p1, AppUpdateOptions p2, int p3);

		/// <summary>
		/// This overload matches the previous one but takes an IIntentSenderForResultStarter where
		/// the other takes an Activity.
		/// </summary>
		[global::Android.Runtime.Register ("startUpdateFlowForResult", "(Lcom/google/android/play/core/appupdate/AppUpdateInfo;Lcom/google/android/play/core/common/IntentSenderForResultStarter;Lcom/google/android/play/core/appupdate/AppUpdateOptions;I)Z", "GetStartUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Lcom_google_android_play_core_common_IntentSenderForResultStarter_Lcom_google_android_play_core_appupdate_AppUpdateOptions_IHandler:Com.Google.Android.Play.Core.Appupdate.IAppUpdateManagerInvoker, Binding.Google.Play.Core")]
		bool StartUpdateFlowForResult (AppUpdateInfo p0, Com.Google.Android.Play.Core.Common.IIntentSenderForResultStarter p1, AppUpdateOptions p2, int p3);

		/// <summary>
		/// Here an int (I) follows AppUpdateInfo in place of AppUpdateOptions, and a final int
		/// comes after the Activity.
		/// </summary>
		[global::Android.Runtime.Register ("startUpdateFlowForResult", "(Lcom/google/android/play/core/appupdate/AppUpdateInfo;ILandroid/app/Activity;I)Z", "GetStartUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILandroid_app_Activity_IHandler:Com.Google.Android.Play.Core.Appupdate.IAppUpdateManagerInvoker, Binding.Google.Play.Core")]
		bool StartUpdateFlowForResult (AppUpdateInfo p0, int p1, global::Android.App.Activity p2, int p3);

		/// <summary>
		/// The pattern from the previous overload repeats with an IIntentSenderForResultStarter in
		/// place of the Activity.
		/// </summary>
		[global::Android.Runtime.Register ("startUpdateFlowForResult", "(Lcom/google/android/play/core/appupdate/AppUpdateInfo;ILcom/google/android/play/core/common/IntentSenderForResultStarter;I)Z", "GetStartUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILcom_google_android_play_core_common_IntentSenderForResultStarter_IHandler:Com.Google.Android.Play.Core.Appupdate.IAppUpdateManagerInvoker, Binding.Google.Play.Core")]
		bool StartUpdateFlowForResult (AppUpdateInfo p0, int p1, Com.Google.Android.Play.Core.Common.IIntentSenderForResultStarter p2, int p3);

		/// <summary>
		/// Unregistering takes the same listener type and has the same void signature as
		/// RegisterListener.
		/// </summary>
		[global::Android.Runtime.Register ("unregisterListener", "(Lcom/google/android/play/core/install/InstallStateUpdatedListener;)V", "GetUnregisterListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_Handler:Com.Google.Android.Play.Core.Appupdate.IAppUpdateManagerInvoker, Binding.Google.Play.Core")]
		void UnregisterListener (Com.Google.Android.Play.Core.Install.IInstallStateUpdatedListener p0);

	}
}
