/*
 * Binds a generic Java completion callback whose ResultT parameter appears only in the
 * JavaTypeParameters attribute. OnComplete is handed a Play Core Task itself rather than a typed
 * result, so implementers inspect that task.
 */
using System;
using Android.Runtime;
using Com.Google.Android.Play.Core.Tasks;
using Java.Interop;


namespace Com.Google.Android.Play.Core.Tasks
{
    [Register("com/google/android/play/core/tasks/OnCompleteListener", "", "Com.Google.Android.Play.Core.Tasks.IOnCompleteListenerInvoker")]
    [global::Java.Interop.JavaTypeParameters(new string[] { "ResultT" })]
    public interface IOnCompleteListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
    {


        [Register("onComplete", "(Lcom/google/android/play/core/tasks/Task;)V", "GetOnComplete_Lcom_google_android_play_core_tasks_Task_Handler:Com.Google.Android.Play.Core.Tasks.IOnCompleteListenerInvoker, Binding.Google.Play.Core")]
        void OnComplete(global::Com.Google.Android.Play.Core.Tasks.Task p0);

    }
}
