/*
 * Binds a generic Java callback whose StateT parameter is recorded only in the JavaTypeParameters
 * attribute. The descriptor takes java.lang.Object, so OnStateUpdate receives an untyped
 * Java.Lang.Object that implementers must cast.
 */
using System;
using Android.Runtime;
using Com.Google.Android.Play.Core.Listener;
using Java.Interop;


namespace Com.Google.Android.Play.Core.Listener
{
    [Register("com/google/android/play/core/listener/StateUpdatedListener", "", "Com.Google.Android.Play.Core.Listener.IStateUpdatedListenerInvoker")]
    [global::Java.Interop.JavaTypeParameters(new string[] { "StateT" })]
    public interface IStateUpdatedListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
    {


        [Register("onStateUpdate", "(Ljava/lang/Object;)V", "GetOnStateUpdate_Ljava_lang_Object_Handler:Com.Google.Android.Play.Core.Listener.IStateUpdatedListenerInvoker, Binding.Google.Play.Core")]
        void OnStateUpdate(global::Java.Lang.Object p0);

    }
}
