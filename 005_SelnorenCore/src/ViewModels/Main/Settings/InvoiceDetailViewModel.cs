/*
 * Displays one invoice from InvoiceDetailParameter: its number, date, status, costs, outstanding
 * amount, payability and direct-debit state. Every display property reads
 * _parameter.InvoiceObject, so Prepare or ReloadFromBundle must supply it before binding.
 * PayCommand opens the payment URL in the browser and sets _pressedPay. On a later ViewAppearing
 * the invoice is refetched by number, a DIRECTDEBIT status triggers an offer to open the
 * payment-details screen, and all properties are re-raised. Initialize separately reads the saved
 * account to decide whether the chat link is shown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.ViewModels.Main.Settings.Parameter;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Color = System.Drawing.Color;

namespace Selnoren.Core.ViewModels.Main.Settings
{
    public class InvoiceDetailViewModel : BaseViewModel<InvoiceDetailParameter>
    {
        #region Private variables

        private InvoiceDetailParameter _parameter;

        /// <summary>
        /// PayCommand sets this flag. It is cleared only when the refetched status is DIRECTDEBIT,
        /// so every later appearance refetches the invoice again.
        /// </summary>
        private bool _pressedPay;
        private bool _startChatVisible;

        #endregion

        #region Parameters

        public override void Prepare(InvoiceDetailParameter parameter)
        {
            _parameter = parameter;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            var savedAccount = await LocalStorage.GetSavedAccountAsync();

            // The saved account's ApiMessagePermission decides whether the start-chat option is
            // visible.
            StartChatVisible = savedAccount.ApiMessagePermission;
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);

            // The whole parameter, including the invoice object, is stored as JSON so
            // ReloadFromBundle can rebuild it through Prepare.
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_parameter);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);

            Prepare(JsonConvert.DeserializeObject<InvoiceDetailParameter>(state.Data["parameter"]));
        }
        public override void ViewAppearing()
        {
            base.ViewAppearing();

            // Only after Pay has been pressed does an appearance replace the invoice with a fresh
            // copy fetched by its number.
            if (_pressedPay)
                TaskNotifier = SyterelNotifyTask.Create(async () =>
                {
                    _parameter.InvoiceObject = await AccountService.GetInvoiceAsync(_parameter.InvoiceObject.Number);

                    if (_parameter.InvoiceObject.ReceivableStatus.ValueEnum == InvoiceReceivableStatus.DIRECTDEBIT)
                    {
                        // The flag is cleared before the dialog is shown, so this prompt is
                        // offered once per Pay press.
                        _pressedPay = false;
                        //Case when user could not set up direct debit before. Now the have the change and they will be navigated to direct debit screen.
                        DialogService.Alert("SetupDirectDebitMessage".Localize(), "Yes".Localize(), "No".Localize(), async s =>
                        {
                            // The callback's bool is the user's answer; only true ("Yes")
                            // navigates.
                            if (!s)
                                return;

                            await this.NavigateAsync<EditPaymentDetailsViewModel>();
                        });
                    }

                    // The display properties are computed and raise no notifications of their own,
                    // so this refreshes them all from the refetched invoice.
                    await this.RaiseAllPropertiesChanged();

                },
                HandleExceptionAsync);
        }
        #endregion
        #region Labels

        public string InvoiceNumber => "InvoiceNumber".Localize() + ": " + _parameter.InvoiceObject.Number;

        /// <summary>
        /// Uses a fixed day-month-year pattern with dashes, whatever the device's date order.
        /// </summary>
        public string Date => _parameter.InvoiceObject.DateTime.ToString("dd-MM-yyyy");

        public string Status => _parameter.InvoiceObject.ReceivableStatus.Translation;

        public string InvoiceCost => _parameter.InvoiceObject.Currency + " " + _parameter.InvoiceObject.Costs;

        public string OutstandingAmount => _parameter.InvoiceObject.Currency + " " + _parameter.InvoiceObject.AmountOutstanding;

        public string StatusLabel => "Status".Localize();

        public string InvoiceCostLabel => "InvoiceCosts".Localize();

        public string OutstandingAmountLabel => "OutstandingAmount".Localize();

        public string PayLabel => "Pay".Localize();

        public string NeedHelpLabel => "NeedHelp".Localize();

        public string StartChatLabel => "StartChat".Localize();

        #endregion

        #region Bindable Properties

        public bool PayVisible => _parameter.InvoiceObject.Payable;

        /// <summary>
        /// Red for the three statuses Payment, PaymentPending and PaymentSucceeded, green for every
        /// other status; a PaymentPending invoice therefore shows red.
        /// </summary>
        public Color TextColor => _parameter.InvoiceObject.ReceivableStatus.ValueEnum != InvoiceReceivableStatus.Payment &&
                                  _parameter.InvoiceObject.ReceivableStatus.ValueEnum != InvoiceReceivableStatus.PaymentPending &&
                                  _parameter.InvoiceObject.ReceivableStatus.ValueEnum != InvoiceReceivableStatus.PaymentSucceeded ?
            Color.Green : Color.Red;

        public string AutoCollectMessageLabel => "DirectDebitMessage".Localize();

        public bool ShowAutoCollectMessage => _parameter.InvoiceObject.DirectDebit;

        public bool StartChatVisible
        {
            get => _startChatVisible;
            set
            {
                _startChatVisible = value;
                RaisePropertyChanged(() => StartChatVisible);
            }
        }

        #endregion

        #region Bindable Commands

        /// <summary>
        /// Re-checks Payable so the command does nothing for a non-payable invoice. The flag is set
        /// before the browser call, which is not awaited.
        /// </summary>
        public IMvxCommand PayCommand => new MvxCommand(() =>
        {
            if (!PayVisible)
                return;

            _pressedPay = true;

            Browser.OpenAsync(AppSettings.PayInvoiceUrl(_parameter.InvoiceObject.Number));
        });

        /// <summary>
        /// Only the invoice number is passed; InvoicePdfViewModel downloads the file itself.
        /// </summary>
        public IMvxCommand PdfCommand => new MvxCommand(async () => await this.NavigateAsync<InvoicePdfViewModel, string>(_parameter.InvoiceObject.Number));

        public IMvxCommand StartChatCommand => new MvxCommand(async () => await this.NavigateAsync<ChatViewModel, ChatParameter>(new ChatParameter()));

        #endregion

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
        /// <summary>
        /// The title repeats the invoice number, so it also needs _parameter set beforehand.
        /// </summary>
        public override string GetTitle() => "Invoice".Localize() + ": " + _parameter.InvoiceObject.Number;
    }
}
