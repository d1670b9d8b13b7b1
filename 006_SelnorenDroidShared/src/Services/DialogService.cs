/*
 * Shows the app's Android dialogs and pickers for the shared IDialogService contract and starts
 * the Play in-app review flow. Each public method posts its work to the UI thread of
 * Platform.CurrentActivity, then reads the activity again inside the callback, because it can
 * change or die before the posted work runs. Results go back to callers through the Action
 * delegates they pass in. ReviewDialog and OnComplete share the _reviewManager field: the first
 * creates it and asks for a review flow, and the second uses it to launch that flow.
 * ShowFilterDialog reads and writes three filter flags through the local storage service it is
 * given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using AndroidX.AppCompat.App;
using Android.Content;
using Android.Widget;
using Xamarin.Essentials;
using Selnoren.Core.Services.Interfaces;
using Selnoren.Apps.Domain.Services;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Selnoren.Droid.Shared.Adapters;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Droid.Shared.Extensions;
using MvvmCross;
using Selnoren.Apps.Domain;
using Android.Util;
using Selnoren.Core.Helpers;
using Selnoren.Core.Extensions;
using Selnoren.Apps.Domain.Extensions;
using Android.Views.InputMethods;
using MvvmCross.Platforms.Android;
using Selnoren.Core.Models.Dialog;
using Android.Views;
using Java.Interop;
using Xamarin.Google.Android.Play.Core.Tasks;
using Xamarin.Google.Android.Play.Core.Review;

namespace Selnoren.Droid.Shared.Services
{
    /// <summary>
    /// Inherits Java.Lang.Object so the instance can be handed to Java code as an
    /// IOnCompleteListener; ReviewDialog registers this object with the review request task.
    /// </summary>
    public class DialogService : Java.Lang.Object, IDialogService, IOnCompleteListener
    {
        /// <summary>
        /// Used only by ShowFilterDialog to load and save the three location filter flags.
        /// </summary>
        private readonly ILocalStorageService _localStorageService;
        /// <summary>
        /// Set by ReviewDialog and read in OnComplete; a second ReviewDialog call before the first
        /// task completes replaces it, so OnComplete launches with the newest manager.
        /// </summary>
        private IReviewManager? _reviewManager;
        public DialogService(ILocalStorageService localStorageService)
        {
            _localStorageService = localStorageService;
        }

        public void Alert(string message)
        {
            // Forwards with a null title, and the five-argument overload then skips SetTitle.
            Alert(null, message);
        }

        public void Alert(string title, string message)
        {
            // Shows a single localized OK button with a null callback, so pressing it only closes
            // the dialog.
            Alert(title, message, "OK".Localize(), null, null);
        }

        public void Alert(string message, string yesButton, string noButton, Action<bool> action)
        {
            Alert(null, message, yesButton, noButton, action);
        }

        public void Alert(string title, string message, string yesButton, string noButton, Action<bool> action)
        {
            // With no current activity the ?. skips the whole call and nothing is shown.
            Platform.CurrentActivity?.RunOnUiThread(() =>
            {
                try
                {
                    // Read again inside the UI callback rather than captured outside, because the
                    // activity may have changed between posting and running.
                    var currentActivity = Platform.CurrentActivity;

                    if (currentActivity.IsActivityDead()) return;

                    var builder = new AlertDialog.Builder(currentActivity);

                    if (!string.IsNullOrEmpty(title)) builder.SetTitle(title);

                    builder.SetMessage(message);
                    // Not cancelable, so back presses and outside taps do not close it; only a
                    // button press ends it and reports a choice.
                    builder.SetCancelable(false);

                    // A button is added only when its text is non-empty, so passing null for
                    // noButton gives a one-button dialog whose callback can only receive true.
                    if (!string.IsNullOrEmpty(yesButton))
                        builder.SetPositiveButton(yesButton, (sender, args) => { action?.Invoke(true); });

                    // The negative button reports false, which lets one callback handle both
                    // answers.
                    if (!string.IsNullOrEmpty(noButton))
                        builder.SetNegativeButton(noButton, (sender, args) => { action?.Invoke(false); });

                    builder.Show();
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// Unlike the Action&lt;bool&gt; overload, only the positive button reaches the caller; the
        /// negative button just closes the dialog, and no title can be set.
        /// </summary>
        public void Alert(string message, string yesButton, string noButton, Action action)
        {
            Platform.CurrentActivity?.RunOnUiThread(() =>
            {
                try
                {
                    var currentActivity = Platform.CurrentActivity;

                    if (currentActivity.IsActivityDead()) return;

                    var builder = new AlertDialog.Builder(currentActivity);

                    builder.SetMessage(message);
                    builder.SetCancelable(false);

                    if (!string.IsNullOrEmpty(yesButton))
                        builder.SetPositiveButton(yesButton, (sender, args) => { action?.Invoke(); });

                    if (!string.IsNullOrEmpty(noButton))
                        builder.SetNegativeButton(noButton, (sender, args) => { });

                    builder.Show();
                }
                catch (Exception e)
                {
                }
            });
        }

        public void Alert(string message, Action action)
        {
            Platform.CurrentActivity?.RunOnUiThread(() =>
            {
                try
                {
                    var currentActivity = Platform.CurrentActivity;

                    if (currentActivity.IsActivityDead()) return;

                    var builder = new AlertDialog.Builder(currentActivity);

                    builder.SetMessage(message);
                    builder.SetCancelable(false);

                    // The button text is always the localized OK, and the callback runs when it is
                    // pressed, after which the dialog closes by default.
                    builder.SetPositiveButton("OK".Localize(), (sender, args) => { action?.Invoke(); });

                    builder.Show();
                }
                catch (Exception e)
                {
                }
            });
        }

        /// <summary>
        /// Shows the same non-cancelable one-button dialog as Alert(string, Action).
        /// </summary>
        public void AlertTracking(string message, Action action)
        {
            Platform.CurrentActivity?.RunOnUiThread(() =>
            {
                try
                {
                    var currentActivity = Platform.CurrentActivity;

                    if (currentActivity.IsActivityDead()) return;

                    var builder = new AlertDialog.Builder(currentActivity);

                    builder.SetMessage(message);
                    builder.SetCancelable(false);

                    builder.SetPositiveButton("OK".Localize(), (sender, args) => { action?.Invoke(); });

                    builder.Show();
                }
                catch (Exception e)
                {
                }
            });
        }

        public bool CloseDialog()
        {
            return false;
        }

        public void ReviewDialog()
        {
            // The review request is skipped entirely on devices below API 21 (Lollipop).
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop) return;

            Platform.CurrentActivity?.RunOnUiThread(() =>
            {
                try
                {
                    var currentActivity = Platform.CurrentActivity;

                    if (currentActivity.IsActivityDead()) return;

                    // A new manager is made on each call and kept in the field so OnComplete can
                    // launch the flow with the same manager that made the request.
                    _reviewManager = ReviewManagerFactory.Create(currentActivity);

                    // The result arrives asynchronously in OnComplete on this object, which does
                    // the actual launch.
                    _reviewManager.RequestReviewFlow().AddOnCompleteListener(this);
                }
                catch (Exception e)
                {
                }

            });
        }

        public void AskReviewDialog(DialogFeedback model)
        {
            Platform.CurrentActivity?.RunOnUiThread(() =>
            {
                try
                {
                    var currentActivity = Platform.CurrentActivity;

                    if (currentActivity.IsActivityDead()) return;

                    var dialogBuilder = new AlertDialog.Builder(currentActivity);
                    // Inflated from the activity so the custom layout gets the activity theme; the
                    // builder only hosts this view and adds no buttons of its own.
                    var dialogView = Platform.CurrentActivity.CreateView(Resource.Layout.view_reviewdialog);

                    dialogView.FindViewById<TextView>(Resource.Id.tvTitle).Text = model.TitleLabel;
                    dialogView.FindViewById<TextView>(Resource.Id.tvDescription).Text = model.MessageLabel;

                    dialogBuilder.SetView(dialogView);
                    dialogBuilder.SetCancelable(false);

                    // Show returns the dialog instance, and the click handlers below capture it so
                    // each one can dismiss it.
                    var shownDialog = dialogBuilder.Show();

                    // Each of the three handlers calls its model action first and then dismisses;
                    // ActionNo, ActionYes and ActionCancel are invoked without a null check, so
                    // the model must supply all three.
                    dialogView.FindViewById(Resource.Id.cntNo).Click += delegate
                    {
                        model.ActionNo.Invoke();
                        shownDialog.Dismiss();
                    };

                    dialogView.FindViewById(Resource.Id.cntYes).Click += delegate
                    {
                        model.ActionYes.Invoke();
                        shownDialog.Dismiss();
                    };

                    dialogView.FindViewById(Resource.Id.ivCancel).Click += delegate
                    {
                        model.ActionCancel.Invoke();
                        shownDialog.Dismiss();
                    };
                }
                catch (Exception e)
                {
                }
            });
        }

        public void Alert(string title, string message, bool isAlert, Dictionary<string, DialogButton> keys)
        {
        }

        /// <summary>
        /// Forwards unchanged to the generic picker.
        /// </summary>
        public void ShowPickerDialogTopic(IEnumerable<object> items, Action<object> action, object selectedItem = null, string displayPropertyName = null)
        {
            ShowPickerDialog(items, action, selectedItem, displayPropertyName);
        }

        public void ShowPickerDialogSmsCountry(IEnumerable<Selnoren.Core.Models.Country> items, Action<Selnoren.Core.Models.Country> action)
        {
            Platform.CurrentActivity?.RunOnUiThread(() =>
            {
                try
                {
                    var currentActivity = Platform.CurrentActivity;

                    if (currentActivity.IsActivityDead()) return;

                    // The adapter renders the countries from a list copy, and the click handler
                    // indexes a second copy in the same order.
                    var adapter = new PhoneCountryCodeAdapter(currentActivity, Android.Resource.Layout.SimpleListItem1, items.ToList());
                    AlertDialog alert = new AlertDialog.Builder(currentActivity)
                         .SetSingleChoiceItems(adapter, 0, (sender, args) =>
                         {
                             // args.Which is the tapped row's position in the adapter; tapping the
                             // third row gives Which 2, so items.ToList()[2], the third country,
                             // is passed to the action.
                             action?.Invoke(items.ToList()[args.Which]);
                             ((AlertDialog)sender).Dismiss();
                         })
                         .SetNegativeButton("Cancel".Localize(), (sender, args) =>
                         {
                             ((AlertDialog)sender).Dismiss();
                         })
                         .Create();
                    // Back presses, outside taps and the Cancel button all close the picker
                    // without calling the action.
                    alert.SetCancelable(true);
                    alert.SetCanceledOnTouchOutside(true);
                    alert.Show();

                }
                catch (Exception ex)
                {

                }
            });
        }

        public void ShowPickerDialog(IEnumerable<object> items, Action<object> action, object selectedItem = null, string displayPropertyName = null)
        {
            Platform.CurrentActivity?.RunOnUiThread(() =>
            {
                try
                {
                    var currentActivity = Platform.CurrentActivity;

                    if (currentActivity.IsActivityDead()) return;

                    // displayPropertyName is handed to the adapter to pick the text shown for each
                    // item; the list copy fixes the row order that Which indexes into.
                    var adapter = new MyPickerViewAdapter(currentActivity, Android.Resource.Layout.SimpleListItem1, items.ToList(), displayPropertyName);
                    AlertDialog alert = new AlertDialog.Builder(currentActivity)
                         .SetSingleChoiceItems(adapter, 0, (sender, args) =>
                         {
                             action?.Invoke(items.ToList()[args.Which]);
                             ((AlertDialog)sender).Dismiss();
                         })
                         .SetNegativeButton("Cancel".Localize(), (sender, args) =>
                         {
                             ((AlertDialog)sender).Dismiss();
                         })
                         .Create();
                    alert.SetCancelable(true);
                    alert.SetCanceledOnTouchOutside(true);
                    alert.Show();

                }
                catch (Exception ex)
                {

                }
            });
        }

        public void AnalyticsDialog(string title, string message, Action<bool> action, Action cancel)
        {
            Platform.CurrentActivity?.RunOnUiThread(() =>
            {
                try
                {
                    var currentActivity = Platform.CurrentActivity;

                    if (currentActivity.IsActivityDead()) return;

                    var builder = new AlertDialog.Builder(currentActivity);

                    if (!string.IsNullOrEmpty(title)) builder.SetTitle(title);

                    builder.SetMessage(message);
                    // Cancelable, so a back press closes the dialog without calling action or
                    // cancel; only the three buttons report back.
                    builder.SetCancelable(true);

                    // On and Off report true and false through one callback, while the neutral
                    // Cancel uses the separate cancel delegate.
                    builder.SetPositiveButton("On".Localize(), (sender, args) => { action?.Invoke(true); });
                    builder.SetNegativeButton("Off".Localize(), (sender, args) => { action?.Invoke(false); });
                    builder.SetNeutralButton("Cancel".Localize(), (sender, args) => { cancel?.Invoke(); });

                    builder.Show();
                }
                catch (Exception ex)
                {
                }
            });
        }

        public void PushNotification(string title, string message, string action, string data)
        {
            Platform.CurrentActivity?.RunOnUiThread(() =>
            {
                try
                {
                    var currentActivity = Platform.CurrentActivity;

                    if (currentActivity.IsActivityDead()) return;

                    var builder = new AlertDialog.Builder(currentActivity);
                    

                    // With no title given, falls back to the app's full name from the settings
                    // service resolved from the MvvmCross IoC container.
                    builder.SetTitle(title ?? Mvx.IoCProvider.Resolve<IAppSettings>().ApplicationFullNameWithSpace);
                    builder.SetMessage(message);
                    builder.SetCancelable(false);
                    // The button has an empty handler, so pressing it only closes the dialog.
                    builder.SetPositiveButton("OK".Localize(), async (sender, args) =>
                    {
                    });

                    builder.Show();
                }
                catch (Exception ex)
                {
                }
            });

        }

        public void DatePicker(DialogDatePicker model)
        {
        }

        public void KnownCommunicationIssuesDialog(DialogKnownCommunicationIssues model)
        {
            Platform.CurrentActivity?.RunOnUiThread(() =>
            {
                try
                {
                    // Platform.CurrentActivity is read several times here rather than kept in a
                    // local as the other methods do.
                    if (Platform.CurrentActivity.IsActivityDead()) return;

                    var dialogBuilder = new AlertDialog.Builder(Platform.CurrentActivity);
                    var dialogView = Platform.CurrentActivity.CreateView(Resource.Layout.dialog_communicationissues);
                    dialogBuilder.SetView(dialogView);
                    dialogBuilder.SetCancelable(true);
                    dialogView.FindViewById<TextView>(Resource.Id.tvDescription).Text = model.Message;
                    var tvOk = dialogView.FindViewById<TextView>(Resource.Id.btnOk);
                    tvOk.Text = "OK".Localize();
                    var shownDialog = dialogBuilder.Show();

                    // Attached after Show so shownDialog exists; OK only closes the dialog and
                    // reports nothing to the caller.
                    tvOk.Click += delegate
                     {
                         shownDialog.Dismiss();
                     };
                }
                catch (Exception)
                {
                }
            });
        }

        public void ShowFilterDialog(DialogFilter model)
        {
            Platform.CurrentActivity?.RunOnUiThread(() =>
            {
                if (Platform.CurrentActivity.IsActivityDead()) return;

                var dialogBuilder = new AlertDialog.Builder(Platform.CurrentActivity);
                var dialogView = Platform.CurrentActivity.CreateView(Resource.Layout.dialog_locfilter);
                dialogBuilder.SetView(dialogView);
                dialogBuilder.SetCancelable(true);

                // A missing setting reads as null, which the checks below treat as first use.
                bool? _filterCamper = _localStorageService.Get<bool?>(Keys.SettingFilterCamper);
                bool? _filterHarbor = _localStorageService.Get<bool?>(Keys.SettingFilterHarbor);
                bool? _filterOther = _localStorageService.Get<bool?>(Keys.SettingFilterOther);

                // On first use each flag defaults to true and that default is saved, so every
                // category starts enabled and later calls read a stored value.
                if (!_filterCamper.HasValue)
                {
                    _filterCamper = true;
                    _localStorageService.Set(Keys.SettingFilterCamper, true);
                }

                if (!_filterHarbor.HasValue)
                {
                    _filterHarbor = true;
                    _localStorageService.Set(Keys.SettingFilterHarbor, true);
                }

                if (!_filterOther.HasValue)
                {
                    _filterOther = true;
                    _localStorageService.Set(Keys.SettingFilterOther, true);
                }


                var cbCamper = dialogView.FindViewById<CheckBox>(Resource.Id.cb_camper);
                cbCamper.Text = model.Camper;
                // Checked is set before the CheckedChange handler is attached, so loading the
                // saved value does not trigger a write back to storage.
                cbCamper.Checked = _filterCamper.GetValueOrDefault();
                cbCamper.CheckedChange += delegate (object sender, CompoundButton.CheckedChangeEventArgs args)
                {
                    // Each toggle is saved as soon as it changes, so a choice stays stored even
                    // when the dialog is closed by back or an outside tap without pressing OK.
                    _localStorageService.Set(Keys.SettingFilterCamper, args.IsChecked);
                };

                var cbHarbor = dialogView.FindViewById<CheckBox>(Resource.Id.cb_harbor);
                cbHarbor.Text = model.Harbor;
                cbHarbor.Checked = _filterHarbor.GetValueOrDefault();
                cbHarbor.CheckedChange += delegate (object sender, CompoundButton.CheckedChangeEventArgs args)
                {
                    _localStorageService.Set(Keys.SettingFilterHarbor, args.IsChecked);
                };

                var cbOther = dialogView.FindViewById<CheckBox>(Resource.Id.cb_other);
                cbOther.Text = model.Other;
                cbOther.Checked = _filterOther.GetValueOrDefault();
                cbOther.CheckedChange += delegate (object sender, CompoundButton.CheckedChangeEventArgs args)
                {
                    _localStorageService.Set(Keys.SettingFilterOther, args.IsChecked);
                };

                dialogView.FindViewById<TextView>(Resource.Id.tvDescription).Text = model.FilterDescription;
                var tvOk = dialogView.FindViewById<TextView>(Resource.Id.btnOk);
                tvOk.Text = model.Ok;
                var shownDialog = dialogBuilder.Show();

                // OK dismisses first and then runs model.Action; by then every checkbox change is
                // already in storage, so the action can read the current filters.
                tvOk.Click += delegate
                 {
                     shownDialog.Dismiss();
                     model.Action.Invoke();
                 };
            });
        }

        /// <summary>
        /// Called by the review request task registered in ReviewDialog; a failed request returns
        /// without launching anything.
        /// </summary>
        public void OnComplete(Task p0)
        {
            try
            {
                if (!p0.IsSuccessful) return;
                // Result is a plain Java object, and JavaCast wraps it as the ReviewInfo that
                // LaunchReviewFlow expects.
                var reviewInfo = p0.Result.JavaCast<ReviewInfo>();

                // Launches on whatever activity is current when the task completes, which may
                // differ from the one that made the request.
                _reviewManager?.LaunchReviewFlow(Platform.CurrentActivity, reviewInfo);
            }
            catch (Exception)
            {
            }
        }

        public void ShowPickerDialogStayDuration(IEnumerable<Selnoren.Core.Models.StayDuration> items, Action<Selnoren.Core.Models.StayDuration> action)
        {
            // Reuses the generic picker through IEnumerable covariance; each chosen object is cast
            // back with as, which succeeds because every item came from the StayDuration sequence,
            // and no display property name is passed.
            ShowPickerDialog(items, item => action.Invoke(item as Selnoren.Core.Models.StayDuration));
        }

        public void ShowFilterDialog()
        {
        }
    }
}
