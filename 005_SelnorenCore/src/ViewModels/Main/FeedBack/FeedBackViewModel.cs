/*
 * Lets the user write feedback about a session and send it, then returns to the history page or
 * the start/stop page depending on where the screen was opened from. Prepare copies the navigation
 * parameters into fields and FeedBackType. SaveStateToBundle stores the whole parameter as JSON,
 * and ReloadFromBundle rebuilds it and reruns Prepare, so the screen survives state restoration.
 * SaveCommand checks the message, posts it through AccountService, and navigates only after the
 * request finishes.
 */
using System.Collections.Generic;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Presenters.Hints;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.PresentationHints;
using Selnoren.Core.ViewModels.Main.History;
using Selnoren.Core.ViewModels.Main.StartStop;
using Selnoren.Core.ViewModels.Main.StartStop.Parameters;

namespace Selnoren.Core.ViewModels.Main.FeedBack
{
    public class FeedBackViewModel : BaseViewModel<FeedBackParameters>
    {
        private bool _fromHistoryView;
        private string _sessionId;
        /// <summary>
        /// Kept only so the full parameter can be written to the bundle.
        /// </summary>
        private FeedBackParameters _parameter;
        
        public override void Prepare(FeedBackParameters parameter)
        {
            _parameter = parameter;
            _fromHistoryView = parameter.FromHistoryView;
            _sessionId = parameter.SessionId;
            FeedBackType = parameter.FeedbackType;
        }
        
        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            // The "parameter" key must match the one read in ReloadFromBundle.
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_parameter);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            // Deserialising and calling Prepare again restores _sessionId, _fromHistoryView and
            // FeedBackType together.
            Prepare(JsonConvert.DeserializeObject<FeedBackParameters>(state.Data["parameter"]));
        }

        #region Properties

        public string MessageLabel
        {
            // Any type other than Happy gets the negative wording.
            get { return FeedBackType != FeedbackType.Happy ? "FeedBackMessageLabelNegative".Localize() : "FeedBackMessageLabelPositive".Localize(); }
        }

        public string SendLabel => "Send".Localize();

        private string _message;
        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        private FeedbackType _feedbackType;
        /// <summary>
        /// Set from the parameter in Prepare; it decides both MessageLabel and the sign of the
        /// rating.
        /// </summary>
        public FeedbackType FeedBackType
        {
            get { return _feedbackType; }
            set
            {
                _feedbackType = value;
                RaisePropertyChanged(() => FeedBackType);
            }
        }
        #endregion
        
        /// <summary>
        /// A new MvxCommand is created on every read of this property.
        /// </summary>
        public IMvxCommand SaveCommand => new MvxCommand(() =>
        {
            // Only null or empty text is refused; whitespace-only messages are sent.
            if (string.IsNullOrEmpty(this.Message))
            {
                DialogService.Alert("FillInFeedback".Localize());
                return;
            }
            
            // Navigation follows the awaited send, so a failed send skips it. The second lambda
            // forwards exceptions to HandleExceptionAsync.
            TaskNotifier = SyterelNotifyTask.Create(
                async () =>
                {
                    // Any rating other than Sad is sent as +1.
                    await AccountService.PutFeedBackAsync(new Apps.Domain.API.FeedBack()
                    {
                        FeedbackText = Message,
                        FeedbackRating = FeedBackType == FeedbackType.Sad ? -1 : 1,
                    }, _sessionId);

                    if (_fromHistoryView)
                    {
                        // On iOS, CloseMainTillTabPresentationHint is applied and awaited before
                        // the page hint; other platforms receive only the page hint.
                        if (DeviceInfo.Platform == DevicePlatform.iOS)
                        {
                            await ChangePresentationAsync(new CloseMainTillTabPresentationHint());
                        }
                        await ChangePresentationAsync(new MvxPagePresentationHint(typeof(HistoryViewModel)));
                    }
                    else
                    {
                        if (DeviceInfo.Platform == DevicePlatform.iOS)
                        {
                            await ChangePresentationAsync(new CloseMainTillTabPresentationHint());
                        }
                        await ChangePresentationAsync(new MvxPagePresentationHint(typeof(StartStopViewModel)));
                    }
                },
                exception => { HandleExceptionAsync(exception); });
        });

        #region Overrides

        public override string GetTitle()
        {
            return "FeedBackTitle".Localize();
        }

        /// <summary>
        /// A single back item bound to CloseCommand, placed on the left on iOS.
        /// </summary>
        public override IList<MenuItem> GetMenuItems()
        {
            return new List<MenuItem>
            {
                new MenuItem
                {
                    Command = CloseCommand, TranslationKey = "Close", Icon = MenuItemIcon.Back, IOSPosition = IOSPosition.Left,
                    AccessibilityIdentifier = "Nav_Btn_Back"
                }
            };
        }

        #endregion
    }
}
