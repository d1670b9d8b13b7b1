/*
 * A HandlerThread whose tasks go through a Handler that PrepareHandler creates. Until
 * PrepareHandler runs, PostTask drops tasks. The Handler is bound to the main looper, so posted
 * tasks run on the main thread.
 */
using System;
using Android.OS;
using Java.Lang;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Utils
{
    public class MyHandlerThread : HandlerThread
    {
        public Handler Handler { get; private set; }

        protected MyHandlerThread(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer) { }

        public MyHandlerThread(string name) : base(name) { }

        public void PostTask(Runnable task)
        {
            Handler?.Post(task);
        }

        public void PrepareHandler()
        {
            Handler = new Handler(Looper.MainLooper);
        }
    }
}
