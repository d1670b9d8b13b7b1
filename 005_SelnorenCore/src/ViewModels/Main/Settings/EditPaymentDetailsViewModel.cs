/*
 * Edits the account's IBAN, BIC and automatic-collection consent. Initialize loads the account and
 * replaces both field objects with ones holding the stored values in upper case. Their change
 * handlers check the input, and an IBAN change also fills the BIC from the bank code. SaveCommand
 * accepts two empty fields only with collection off, or two valid fields only with collection on.
 * It then writes the values into the loaded account, sends the update and closes.
 */
using System.Collections.Generic;
using System;
using MvvmCross.Commands;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.Validation;
using Selnoren.Core.Validation.Rules;
using System.Threading.Tasks;
using SinKien.IBAN4Net;

namespace Selnoren.Core.ViewModels.Main.Settings
{
    public class EditPaymentDetailsViewModel : BaseViewModel
    {
        private Account _account;

        /// <summary>
        /// Empty defaults give bindings an object before Initialize swaps in configured ones
        /// through the property setters, which raise PropertyChanged.
        /// </summary>
        private ValidatableObject<string> _iban = new ValidatableObject<string>();
        private ValidatableObject<string> _bic = new ValidatableObject<string>();

        public override async Task Initialize()
        {
            await base.Initialize();

            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                _account = await AccountService.GetAccountAsync();

                AgreeAutoCollect = _account.AutomaticCollection;

                // In the initializer, Value is assigned before OnValueChanged, so the handler is
                // not yet attached when the stored value is set.
                IBAN = new ValidatableObject<string>
                {
                    Value = _account.Iban?.ToUpperInvariant(),
                    OnValueChanged = iban =>
                    {
                        try
                        {
                            // The input is upper-cased and parsed, and the BIC is looked up from
                            // its bank code and written into BIC.Value. Any exception from these
                            // steps, including a null input, marks the IBAN invalid, even when
                            // only the BIC lookup failed.
                            var ibanObj = Iban.CreateInstance(iban.ToUpperInvariant());
                            BIC.Value = IbanUtil.GetBic(ibanObj.GetBankCode());

                            IBAN.SetValid();
                        }
                        catch (Exception)
                        {
                            IBAN.SetError("IBANInvalid".Localize());
                        }
                    },
                    Validations =
                    {
                        new IsNotNullOrEmptyRule<string>(),
                        new IbanValidator()
                    }
                };

                BIC = new ValidatableObject<string>
                {
                    Value = _account.Bic?.ToUpperInvariant(),
                    OnValueChanged = bic =>
                    {
                        try
                        {
                            // Only a BIC that passes ValidateBIC after upper-casing is marked
                            // valid; any exception sets the localized error.
                            BicUtils.ValidateBIC(bic.ToUpperInvariant());

                            BIC.SetValid();
                        }
                        catch (Exception)
                        {
                            BIC.SetError("BICInvalid".Localize());
                        }
                    },
                    Validations =
                    {
                        new IsNotNullOrEmptyRule<string>(),
                        new BicValidator()
                    }
                };
            }, HandleExceptionAsync);
        }

        public string DescriptionLabel => "EditPaymentDetailsDescription".Localize();

        public string IBANLabel => "Iban".Localize();

        public string BicLabel => "Bic".Localize();

        public string SaveLabel => "Save".Localize();

        public string AgreeAutoCollectLabel => "AgreeAutoCollection".Localize();

        public ValidatableObject<string> IBAN
        {
            get => _iban;
            set
            {
                _iban = value;
                RaisePropertyChanged(() => IBAN);
            }
        }

        public ValidatableObject<string> BIC
        {
            get => _bic;
            set
            {
                _bic = value;
                RaisePropertyChanged(() => BIC);
            }
        }

        private bool _agreeAutoCollect;

        public bool AgreeAutoCollect
        {
            get => _agreeAutoCollect;
            set
            {
                _agreeAutoCollect = value;
                RaisePropertyChanged(() => AgreeAutoCollect);
            }
        }

        /// <summary>
        /// Only flips the flag; SaveCommand checks it against the fields.
        /// </summary>
        public IMvxCommand AgreeAutoCollectCommand => new MvxCommand(() =>
        {
            AgreeAutoCollect = !AgreeAutoCollect;
        });

        public IMvxCommand SaveCommand => new MvxCommand(() =>
        {
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                // Two empty fields mean no direct debit, so consent must be off. If either field
                // has text, both must pass their rules and consent must be on. For example, a
                // filled IBAN with an empty BIC fails IsNotNullOrEmptyRule and shows
                // "FieldInvalid".
                if (string.IsNullOrEmpty(IBAN.Value) && string.IsNullOrEmpty(BIC.Value))
                {
                    if (AgreeAutoCollect == true)
                    {
                        DialogService.Alert("PleaseDeselectAutoCollect".Localize());
                        return;
                    }
                }
                else
                {
                    // Both validations run before the combined check, so each field gets its own
                    // result.
                    var ibanValid = IBAN.Validate();
                    var bicValid = BIC.Validate();

                    if (!ibanValid | !bicValid)
                    {
                        DialogService.Alert("FieldInvalid".Localize());
                        return;
                    }

                    if (AgreeAutoCollect == false)
                    {
                        DialogService.Alert("PleaseSelectAutoCollect".Localize());
                        return;
                    }
                }

                // Values are saved as they stand in Value; the handlers upper-case only a copy for
                // checking, so typed lower-case text is stored unchanged.
                _account.Iban = IBAN.Value;
                _account.Bic = BIC.Value;
                _account.AutomaticCollection = AgreeAutoCollect;

                await AccountService.UpdateAccountAsync(_account);

                // The screen closes only after the update succeeds; if it throws,
                // HandleExceptionAsync handles it and the screen stays open.
                await CloseAsync();
            }, HandleExceptionAsync);
        });
        public override IList<MenuItem> GetMenuItems()
        {
            return new List<MenuItem>
            {
                new MenuItem
                {
                    Command = CloseCommand,
                    TranslationKey = "Close",
                    Icon = MenuItemIcon.Back,
                    IOSPosition = IOSPosition.Left,
                    AccessibilityIdentifier = "Nav_Btn_Back"
                }
            };
        }

        public override string GetTitle()
        {
            return "IBANDirectDebit".Localize();
        }
    }
}
