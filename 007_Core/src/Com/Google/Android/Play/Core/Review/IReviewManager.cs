/*
 * Binds a Java review manager with two calls, both returning the Play Core Task type rather than a
 * result. RequestReviewFlow takes no arguments, while LaunchReviewFlow needs an Activity and a
 * ReviewInfo. No member of this interface returns a ReviewInfo directly.
 */
using System;
using Android.Runtime;
using Com.Google.Android.Play.Core.Tasks;
using Java.Interop;

namespace Com.Google.Android.Play.Core.Review
{
    [Register("com/google/android/play/core/review/ReviewManager", "", "Com.Google.Android.Play.Core.Review.IReviewManagerInvoker")]
    public interface IReviewManager : IJavaObject, IDisposable, IJavaPeerable
    {
        [Register("launchReviewFlow", "(Landroid/app/Activity;Lcom/google/android/play/core/review/ReviewInfo;)Lcom/google/android/play/core/tasks/Task;", "GetLaunchReviewFlow_Landroid_app_Activity_Lcom_google_android_play_core_review_ReviewInfo_Handler:Com.Google.Android.Play.Core.Review.IReviewManagerInvoker, Binding.Google.Play.Core")]
        Task LaunchReviewFlow(global::Android.App.Activity p0, ReviewInfo p1);

        [Register("requestReviewFlow", "()Lcom/google/android/play/core/tasks/Task;", "GetRequestReviewFlowHandler:Com.Google.Android.Play.Core.Review.IReviewManagerInvoker, Binding.Google.Play.Core")]
        Task RequestReviewFlow();

    }
}
