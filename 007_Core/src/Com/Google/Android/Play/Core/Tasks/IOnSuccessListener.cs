/*
 * Binds a generic Java success callback whose ResultT parameter exists only in the
 * JavaTypeParameters attribute. Matching the java.lang.Object descriptor, OnSuccess receives an
 * untyped Java.Lang.Object that implementers cast.
 */
using System;
using Android.Runtime;
using Com.Google.Android.Play.Core.Tasks;
using Java.Interop;


namespace Com.Google.Android.Play.Core.Tasks
{
    [Register("com/google/android/play/core/tasks/OnSuccessListener", "", "Com.Google.Android.Play.Core.Tasks.IOnSuccessListenerInvoker")]
    [global::Java.Interop.JavaTypeParameters(new string[] { "ResultT" })]
    public interface IOnSuccessListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
    {


        [Register("onSuccess", "(Ljava/lang/Object;)V", "GetOnSuccess_Ljava_lang_Object_Handler:Com.Google.Android.Play.Core.Tasks.IOnSuccessListenerInvoker, Binding.Google.Play.Core")]
        void OnSuccess(global::Java.Lang.Object p0);

    }
}
