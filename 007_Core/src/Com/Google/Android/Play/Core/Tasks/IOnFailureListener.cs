/*
 * Binds a Java failure callback. Unlike the success and completion listeners, it has no type
 * parameter, and OnFailure receives the Java exception as a Java.Lang.Exception.
 */
using System;
using Android.Runtime;
using Com.Google.Android.Play.Core.Tasks;
using Java.Interop;


namespace Com.Google.Android.Play.Core.Tasks
{
    [Register("com/google/android/play/core/tasks/OnFailureListener", "", "Com.Google.Android.Play.Core.Tasks.IOnFailureListenerInvoker")]
    public interface IOnFailureListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
    {


        [Register("onFailure", "(Ljava/lang/Exception;)V", "GetOnFailure_Ljava_lang_Exception_Handler:Com.Google.Android.Play.Core.Tasks.IOnFailureListenerInvoker, Binding.Google.Play.Core")]
        void OnFailure(global::Java.Lang.Exception p0);

    }
}
