/*
 * Asks the user to confirm deleting their account and carries out the deletion. When the view
 * appears, it loads the saved account; on iOS, if none is found or loading fails, it closes back
 * to the tab level. ConfirmCommand ends the account and its subscription on the server, clears
 * local storage and navigates to login.
 */
using System.Collections.Generic;
using MvvmCross.Commands;
using Xamarin.Essentials;
using Selnoren.Core.Extensions;
using Selnoren.Core.Enums;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.ViewModels.Login;
using Selnoren.Core.PresentationHints;

namespace Selnoren.Core.ViewModels.Main.Settings
{
    public class DeleteAccountViewModel : BaseViewModel
    {
        public string DescriptionLabel => "DeleteAccountMessage".Localize();

        public string ConfirmLabel => "Confirm".Localize();

        public override async void ViewAppeared()
        {
            base.ViewAppeared();
            // 0 means an account was loaded. 1 means none was found or loading threw; a null
            // account is turned into an exception so both cases reach the same catch.
            var checkForLoggedinPlatform = 0;
            try
            {
                var account = await LocalStorage
                    .GetSavedAccountAsync();
                if (account == null)
                    throw new System.Exception();
            }
            catch (System.Exception)
            {
                checkForLoggedinPlatform = 1;
            }
            // Only case 1 on iOS does anything; other platforms and a loaded account leave the
            // screen open.
            switch (checkForLoggedinPlatform)
            {
                case 1 when DeviceInfo.Platform == DevicePlatform.iOS:
                    await ChangePresentationAsync(new CloseMainTillTabPresentationHint());
                    break;
            }
        }

        public IMvxCommand ConfirmCommand => new MvxCommand(() =>
        {
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                // The account is read again when the user confirms, not taken from ViewAppeared.
                var account = await LocalStorage
                        .GetSavedAccountAsync();

                // The order is server first, then local storage, then navigation. An exception
                // goes to HandleExceptionAsync before Clear, so a failed server call leaves local
                // data in place.
                await AccountService.EndAccountAndSubscriptionAsync(account.AccountId);

                LocalStorage.Clear();
                await NavigateAsync<LoginViewModel, LoginType>(LoginType.Default);
            }, HandleExceptionAsync);
        });

        public override string GetTitle()
        {
            return "DeleteAccount".Localize();
        }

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
    }
}
