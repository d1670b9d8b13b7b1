/*
 * Base Android application that sends unhandled exceptions from three places to one abstract
 * UnhandledException method that subclasses implement. The sources are the Android runtime, the
 * AppDomain, and the ExceptionLog event of BuildingBlockExceptionHandler.Instance.
 */
using System;
using Android.Runtime;
using MvvmCross.Platforms.Android.Views;
using Syretia.BuildingBlocks.Mobile.Droid.Helpers;

namespace Syretia.BuildingBlocks.Mobile.Droid
{
    public abstract class BuildingBlockApplication : MvxAndroidApplication
    {
        protected BuildingBlockApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected abstract void UnhandledException(Exception ex);

        public override void OnCreate()
        {
            base.OnCreate();
            // The handlers are attached after base.OnCreate, and each call to OnCreate adds them
            // again.
            AndroidEnvironment.UnhandledExceptionRaiser += (sender, args) => { UnhandledException(args.Exception); };
            AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
            {
                UnhandledException((Exception)args.ExceptionObject);
            };
            
            // ExceptionLog's event argument is itself the exception, so it is forwarded without
            // unwrapping.
            BuildingBlockExceptionHandler.Instance.ExceptionLog += (sender, args) => { UnhandledException(args); };

        }
    }
}
