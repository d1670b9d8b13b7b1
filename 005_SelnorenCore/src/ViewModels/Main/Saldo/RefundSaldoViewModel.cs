/*
 * Shows a confirmation screen for returning the account's prepaid balance. The refund command
 * reads the saved account from local storage and asks the account service to return the balance
 * for that account id. It then shows an alert and closes the screen once the alert is dismissed.
 * Failures go to the inherited exception handler, and the only menu item is a back button bound to
 * the close command.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Commands;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.Services.Interfaces.API;

namespace Selnoren.Core.ViewModels.Main.Saldo
{
    public class RefundSaldoViewModel : BaseViewModel
    {
        /// <summary>
        /// Injected through the constructor and used by RefundCommand to return the balance.
        /// </summary>
        private readonly IAccountService _accountService;
        
        public RefundSaldoViewModel(
            IAccountService accountService)
        {
            _accountService = accountService;
        }

        public string MessageLabel => "SaldoRefundMessage".Localize();
        public string RefundButtonLabel => "IAmSure".Localize();

        public override string GetTitle()
        {
            return "RefundSaldoTitle".Localize();
        }
        
        /// <summary>
        /// Each read of this property builds a new command. The work runs in a notify task assigned
        /// to TaskNotifier, so an exception from loading the account or from the refund call goes
        /// to HandleExceptionAsync and no alert is shown.
        /// </summary>
        public IMvxCommand RefundCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    TaskNotifier = SyterelNotifyTask.Create(async () =>
                    {
                        var account = await LocalStorage.GetSavedAccountAsync();
                        await _accountService.ReturnPrepaidBalanceAsync(account.AccountId);
                        // The screen closes only from the alert's dismiss callback, so the user
                        // sees the confirmation before the view goes away.
                        DialogService.Alert("RefundComplete".Localize(), () =>
                        {
                            CloseCommand.Execute();
                        });
                    },
                    HandleExceptionAsync);
                });
            }
        }
        
        public override IList<MenuItem> GetMenuItems()
        {
            var list = new List<MenuItem>()
            {
                new MenuItem()
                {
                    Command = CloseCommand,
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
