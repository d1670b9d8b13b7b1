/*
 * Runs an SMS check for a phone number chosen on another screen, passed in as a phone number row.
 * SendSMSCommand takes a token string from the view, which is given RecaptchaUrl and ShowBot, and
 * asks the service to send an SMS. The user then enters the received code to validate it. On
 * success the row is marked valid and returned through the close completion source; the back
 * button returns null instead. The parameter survives state restore as JSON in the bundle, and all
 * service calls run in notify tasks that send failures to the inherited handler.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Selnoren.Core.Extensions;
using Selnoren.Core.Helpers;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.Validation;
using Selnoren.Core.Validation.Rules;

namespace Selnoren.Core.ViewModels.Main.Settings
{
    public class ValidatePhoneNumberViewModel : BaseViewModel<PhoneNumberEditRowModel, PhoneNumberEditRowModel>
    {
        /// <summary>
        /// Set in Prepare or on restore. Initialize and both service commands read SelectedCountry
        /// and Number from it, so it must be present before they run.
        /// </summary>
        private PhoneNumberEditRowModel _parameter;

        public override void Prepare(PhoneNumberEditRowModel parameter)
        {
            _parameter = parameter;
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            // Stored as a JSON string under the key that ReloadFromBundle reads back.
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_parameter);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            // Goes through Prepare so a restored view model holds its parameter the same way a
            // freshly navigated one does.
            Prepare(JsonConvert.DeserializeObject<PhoneNumberEditRowModel>(state.Data["parameter"]));
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // Builds the display number from the country phone code and the raw number.
            PhoneNumber = AccountService.FormatPhoneNumber(_parameter.SelectedCountry.CountryPhoneCode, _parameter.Number);

            // Replaces the field's initial rule-less object with one that rejects a null or empty
            // code.
            ValidationCode = new ValidatableObject<string>()
            {
                Validations =
                {
                    new IsNotNullOrEmptyRule<string>()
                }
            };
            
            ForumUrl = AppSettings.RecaptchaUrl;
            ShowBot = true;
        }

        public string TitleLabel => "PhoneNumberValidation".Localize();
        public string DescriptionLabel => "PhoneNumberValidationDescription".Localize();
        public string ValidationCodeLabel => "ValidationCode".Localize();
        public string ValidateLabel => "Validate".Localize();
        public string CancelLabel => "Cancel".Localize();

        public string PhoneNumber { get; set; }

        private bool _showBot;
        public bool ShowBot
        {
            get { return _showBot; }
            set
            {
                _showBot = value;
                RaisePropertyChanged(() => ShowBot);
            }
        }
        
        private string _forumUrl;
        public string ForumUrl
        {
            get { return _forumUrl; }
            set
            {
                _forumUrl = value;
                RaisePropertyChanged(() => ForumUrl);
            }
        }
        
        /// <summary>
        /// Starts without rules so bindings have an object before Initialize assigns the validated
        /// one.
        /// </summary>
        private ValidatableObject<string> _validationCode = new ValidatableObject<string>();
        public ValidatableObject<string> ValidationCode
        {
            get { return _validationCode; }
            set
            {
                _validationCode = value; 
                RaisePropertyChanged(() => ValidationCode);
            }
        }
        
        public IMvxCommand ValidateCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    TaskNotifier = SyterelNotifyTask.Create(async () => 
                        {
                            // An empty code stops here without calling the service.
                            if (!ValidationCode.Validate())
                                return;

                            var result = await AccountService.RegistrationValidateSmsAsync(_parameter.SelectedCountry.CountryPhoneCode, _parameter.Number, ValidationCode.Value);
                            // On success the row is flagged valid and handed back to the caller
                            // before the view closes.
                            if (result)
                            {   
                                _parameter.IsValid = true;
                                CloseCompletionSource.TrySetResult(_parameter);
                                await CloseAsync();
                            }
                            else
                            {
                                // A rejected code marks the field with an error and also shows an
                                // alert. The view stays open for another attempt.
                                ValidationCode.SetError("FieldInvalid".Localize());
                                DialogService.Alert("FieldInvalid".Localize());
                            }
                        },
                        HandleExceptionAsync);
                });
            }
        }

        public IMvxCommand<string> SendSMSCommand
        {
            get
            {
                return new MvxCommand<string>(token =>
                {
                    TaskNotifier = SyterelNotifyTask.Create(async () => 
                        {
                            // A false result means the number was refused; it only triggers an
                            // alert and leaves the view open.
                            var result = await AccountService.RegistrationSendSmsAsync(_parameter.SelectedCountry.CountryPhoneCode, _parameter.Number, token);
                            if (!result)
                            {
                                DialogService.Alert("PhoneNumber".Localize() + " " + "FieldInvalid".Localize());
                            }
                        },
                        HandleExceptionAsync);
                });
            }
        }

        public IMvxCommand CloseCommandWithResult
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    // Completing with null tells the awaiting caller that the number was not
                    // validated.
                    CloseCompletionSource.TrySetResult(null);
                    await CloseAsync();
                });
            }
        }

        public override string GetTitle()
        {
            return "Validate".Localize();
        }

        public override IList<MenuItem> GetMenuItems()
        {
            var list = new List<MenuItem>()
            {
                new MenuItem()
                {
                    // The back button uses CloseCommandWithResult rather than CloseCommand so the
                    // caller receives a null result.
                    Command = CloseCommandWithResult,
                    TranslationKey = "Close",
                    Icon = MenuItemIcon.Back,
                    IOSPosition = IOSPosition.Left,
                    AccessibilityIdentifier = "Nav_Btn_Back"
                },
            };
            return list;
        }
    }
}
