/*
 * Shows the prepaid balance of the saved account and lets the user choose a top-up amount, open
 * the top-up web page, activate prepaid, request a refund, view history or start a chat. If the
 * view appears without a saved account, it raises a login overlay and stops. Otherwise it looks up
 * the platform's currency settings for the account's currency, seeds the top-up amount Saldo with
 * the minimum, and fills the balance texts and button visibility through GetSaldoAsync. Saldo is
 * held in currency units, not cents: the minus and plus commands step it within the currency
 * limits, and the top-up command converts it back to cents for the URL.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Enums;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models.Overlays;
using Selnoren.Core.ViewModels.Login;
using MvvmCross.Commands;
using MvvmCross.Plugin.WebBrowser;

namespace Selnoren.Core.ViewModels.Main.Saldo
{
    public class SaldoViewModel : BaseViewModel
    {
        private readonly IMvxWebBrowserTask _webBrowserTask;

        public SaldoViewModel(IMvxWebBrowserTask webBrowserTask)
        {
            _webBrowserTask = webBrowserTask;
        }

        /// <summary>
        /// This is async void because it overrides a void method. The work after the account check
        /// runs inside a notify task created with HandleExceptionAsync as its handler.
        /// </summary>
        public override async void ViewAppeared()
        {
            base.ViewAppeared();

            if (await LocalStorage.GetSavedAccountAsync() == null)
            {
                OverlayInteraction.Raise(new LoginOverlay
                {
                    Message = "YouMustBeLoggedInToViewSaldo".Localize(),
                    ButtonText = "Login".Localize(),
                    Command = new MvxCommand(async () => await NavigateAsync<LoginViewModel, LoginType>(LoginType.Back))
                });
                return;
            }

            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                var platform = await PlatformService.GetPlatformAsync();
                var account = await LocalStorage.GetSavedAccountAsync();
                // Currency codes are compared case-insensitively. With no match, _currencyLabel
                // stays null, Saldo starts at 0 and GetSaldoAsync leaves the top-up text unset.
                _currencyLabel = platform.CurrenciesLabelDetails.FirstOrDefault(x => x.Currency.Equals(account.Currency, StringComparison.OrdinalIgnoreCase));
                // Converts cents to units, so a minimum of 1000 cents starts the amount at 10.00.
                Saldo = ((_currencyLabel?.MinimumPrepaidAddCents ?? 0) / 100.0);

                await GetSaldoAsync();
            }, HandleExceptionAsync);
        }

        public string StartChatLabel => "StartChat".Localize();

        private string _saldoRefundLabel;
        public string SaldoRefundLabel
        {
            get => _saldoRefundLabel;
            set
            {
                _saldoRefundLabel = value;
                RaisePropertyChanged("SaldoRefundLabel");
            }
        }

        private string _saldoTopUpLabel;
        public string SaldoTopUpLabel
        {
            get => _saldoTopUpLabel;
            set
            {
                _saldoTopUpLabel = value;
                RaisePropertyChanged("SaldoTopUpLabel");
            }
        }

        private string _activatePrepaidLabel;
        public string ActivatePrepaidLabel
        {
            get => _activatePrepaidLabel;
            set
            {
                _activatePrepaidLabel = value;
                RaisePropertyChanged("ActivatePrepaidLabel");
            }
        }

        /// <summary>
        /// Currency settings for the account's currency, or null when the platform lists none;
        /// GetSaldoAsync and the step commands read it.
        /// </summary>
        CurrencyLabel _currencyLabel;

        /// <summary>
        /// Selected top-up amount in currency units. As a field it raises no change notification,
        /// so the view sees it only through SaldoTopupText.
        /// </summary>
        public double Saldo;

        private string _saldoTopupText;
        public string SaldoTopupText
        {
            get => _saldoTopupText;
            set
            {
                _saldoTopupText = value;
                RaisePropertyChanged("SaldoTopupText");
            }
        }

        private bool _prepaidVisible;
        public bool ActivatePrepaidVisible
        {
            get => _prepaidVisible;
            set
            {
                _prepaidVisible = value;
                RaisePropertyChanged("ActivatePrepaidVisible");
            }
        }

        private bool _topUpVisible;
        public bool TopUpVisible
        {
            get => _topUpVisible;
            set
            {
                _topUpVisible = value;
                RaisePropertyChanged("TopUpVisible");
            }
        }

        private bool _refundButtonVisible;
        public bool RefundButtonVisible
        {
            get => _refundButtonVisible;
            set
            {
                _refundButtonVisible = value;
                RaisePropertyChanged("RefundButtonVisible");
            }
        }

        private string _currentSaldoText;
        public string CurrentSaldoText
        {
            get => _currentSaldoText;
            set
            {
                _currentSaldoText = value;
                RaisePropertyChanged("CurrentSaldoText");
            }
        }

        /// <summary>
        /// Expects a saved account to exist; both callers check for one before calling.
        /// </summary>
        private async Task GetSaldoAsync()
        {
            try
            {
                var savedAcc = await LocalStorage.GetSavedAccountAsync();
                if (_currencyLabel != null)
                {
                    // The {0:00.00} format pads to at least two integer digits and uses invariant
                    // decimals, so 500 cents shows as "05.00" after the currency code.
                    SaldoTopupText = $"{savedAcc.Currency} {string.Format(CultureInfo.InvariantCulture, "{0:00.00}", _currencyLabel.MinimumPrepaidAddCents == 0 ? 0: (_currencyLabel.MinimumPrepaidAddCents / 100.0))}";
                }

                // With prepaid enabled, top-up is offered and the balance is fetched. Otherwise
                // only activation is offered and the balance shows zero.
                if (savedAcc.IsPrepaidEnabled)
                {
                    ActivatePrepaidVisible = false;
                    TopUpVisible = true;
                    var prepaid = await AccountService.GetPrepaidBalanceAsync();
                    if (prepaid != null)
                    {
                        CurrentSaldoText = prepaid.BalanceCents == 0 ? "00.00" : string.Format(CultureInfo.InvariantCulture, "{0:00.00}", prepaid.BalanceCents / 100.0);
                        // Refund is offered only for a positive balance, so a balance of 0 cents
                        // hides it.
                        RefundButtonVisible = prepaid.BalanceCents > 0;
                    }
                    else
                    {
                        RefundButtonVisible = false;
                        CurrentSaldoText = "00.00";
                    }
                }
                else
                {
                    CurrentSaldoText = "00.00";
                    ActivatePrepaidVisible = true;
                    TopUpVisible = RefundButtonVisible = false;
                }
            }
            catch (Exception)
            {
                // Every action is hidden after a failed load, and the exception is rethrown so the
                // calling task's handler still receives it.
                ActivatePrepaidVisible = TopUpVisible = RefundButtonVisible = false;
                throw;
            }
        }

        public IMvxCommand MinCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    var cacc = await LocalStorage.GetSavedAccountAsync();
                    // Steps down only while the result stays at or above the minimum. With a
                    // minimum of 1000 and a step of 500 cents, 15.00 becomes 10.00 and then stays
                    // there. A null label or a zero step leaves Saldo unchanged, but the text is
                    // rewritten either way.
                    if (_currencyLabel?.IncrementalPrepaidAddCents > 0 && ((Saldo - (_currencyLabel.IncrementalPrepaidAddCents / 100.0)) >= (_currencyLabel.MinimumPrepaidAddCents / 100.0)))
                    {
                        Saldo -= (_currencyLabel.IncrementalPrepaidAddCents / 100.0);
                    }
                    SaldoTopupText = $"{cacc.Currency} {string.Format(CultureInfo.InvariantCulture, "{0:00.00}", Saldo)}";
                });
            }
        }

        public IMvxCommand PlusCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    var cacc = await LocalStorage.GetSavedAccountAsync();
                    // Same rule as MinCommand, capped at the maximum instead: with a maximum of
                    // 5000 and a step of 500 cents, 45.00 becomes 50.00 and then stays there.
                    if (_currencyLabel?.IncrementalPrepaidAddCents > 0 && ((Saldo + (_currencyLabel.IncrementalPrepaidAddCents / 100.0)) <= (_currencyLabel.MaximumPrepaidAddCents / 100.0)))
                    {
                        Saldo += (_currencyLabel.IncrementalPrepaidAddCents / 100.0);
                    }
                    SaldoTopupText = $"{cacc.Currency} {string.Format(CultureInfo.InvariantCulture, "{0:00.00}", Saldo)}";
                });
            }
        }

        public IMvxCommand HistoryCommand => new MvxCommand(async () => await NavigateAsync<SaldoHistoryViewModel>());

        public IMvxCommand RefundCommand => new MvxCommand(async () => await NavigateAsync<RefundSaldoViewModel>());

        public IMvxCommand TopupCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    var account = await LocalStorage.GetSavedAccountAsync();
                    // Converts the amount back to whole cents, so 12.5 becomes "1250", and opens
                    // the URL built from it and the account's API token.
                    _webBrowserTask.ShowWebPage(AppSettings.GetTopupUrl(account.ApiToken, Math.Round(Saldo * 100).ToString(CultureInfo.InvariantCulture)));
                });
            }
        }

        public IMvxCommand ActivatePrepaidCommand
        {
            get
            {
                // Returns early when there is no saved account. Otherwise it sets the prepaid flag
                // on the account fetched from the service, saves it and reloads the balance
                // display.
                return new MvxCommand(() => TaskNotifier = SyterelNotifyTask.Create(async () =>
                {
                    if (await LocalStorage.GetSavedAccountAsync() is null)
                        return;

                    var account = await AccountService.GetAccountAsync();
                    account.IsPrepaidEnabled = true;
                    await AccountService.UpdateAccountAsync(account);
                    await GetSaldoAsync();
                }, HandleExceptionAsync));
            }
        }

        public IMvxCommand StartChatCommmand => new MvxCommand(async () => await NavigateAsync<Main.Settings.ChatViewModel, Settings.Parameter.ChatParameter>(new Settings.Parameter.ChatParameter()));

        public override string GetTitle() => "TitleSaldo".Localize();

        /// <summary>
        /// Reads the three localized action labels again into their notifying properties.
        /// </summary>
        public override void UpdateLabels()
        {
            base.UpdateLabels();

            SaldoRefundLabel = "SaldoRefund".Localize();
            SaldoTopUpLabel = "SaldoTopUp".Localize();
            ActivatePrepaidLabel = "ActivatePrepaid".Localize();
        }
    }
}
