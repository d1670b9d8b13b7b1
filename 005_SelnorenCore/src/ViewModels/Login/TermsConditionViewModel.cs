/*
 * Shows the terms acceptance step for the subscription passed in by LoginViewModel. CheckCommand
 * flips TermsAccepted for the view. NextCommand marks the subscription's answer as accepted, sends
 * it with UpdateSubscriptionAsync and closes, returning to the login view, where the pending terms
 * flag makes it log in again. The subscription is kept as JSON in the bundle so it survives
 * recreation of the view model.
 */
using System.Collections.Generic;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Database;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models.UI.Menu;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace Selnoren.Core.ViewModels.Login
{
    public class TermsConditionViewModel : BaseViewModel<Subscription>
    {
        private Subscription _parameter;
        private bool _termsAccepted;

        public string DescriptionLabel => nameof(Localization.Strings.TermsConditionDescription).Localize();
        public string NextLabel => nameof(Localization.Strings.Next).Localize();
        public string IAgreeWithLabel => nameof(Localization.Strings.IAgreeWith).Localize();
        public string TermsAndConditionsLabel => nameof(Localization.Strings.TermsAndConditions).Localize();
        public string IAgreeWithTermsAndConditionsLabel => nameof(Localization.Strings.IAgreeWithTermsAndConditions).Localize();

        public string TermsAndConditionUrl => AppSettings.TermsConditionsUrl;

        public bool TermsAccepted
        {
            get => _termsAccepted;
            set
            {
                _termsAccepted = value;
                RaisePropertyChanged(() => TermsAccepted);
            }
        }

        public override void Prepare(Subscription parameter)
        {
            _parameter = parameter;
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_parameter);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            _parameter = JsonConvert.DeserializeObject<Subscription>(state.Data["parameter"]);
        }

        public IMvxCommand NextCommand => new MvxCommand(() =>
        {
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                // The answer is written as the enum name in text. If the update fails, the error
                // goes to HandleExceptionAsync, CloseAsync is not reached and the view stays open.
                _parameter.TcAcceptedAnswer = ETCVersionAcceptedState.ACCEPTED.ToString();
                await AccountService.UpdateSubscriptionAsync(_parameter);
                await CloseAsync();
            }, 
                HandleExceptionAsync);
        });

        /// <summary>
        /// Each call toggles the flag and raises PropertyChanged, so the checkbox binding updates.
        /// </summary>
        public IMvxCommand CheckCommand => new MvxCommand(() =>
        {
            TermsAccepted = !TermsAccepted;
        });

        public override string GetTitle()
        {
            return nameof(Localization.Strings.TermsAndConditions).Localize();
        }

        /// <summary>
        /// Returns a single left-side item with an empty translation key and no command.
        /// </summary>
        public override IList<MenuItem> GetMenuItems()
        {
            return new List<MenuItem>
            {
                new MenuItem
                {
                    TranslationKey = string.Empty,
                    IOSPosition = IOSPosition.Left,
                    AccessibilityIdentifier = "Nav_Btn_Back"
                }
            };
        }
    }
}
