/*
 * Shows the disclaimer texts and two links that open the privacy and terms pages in the device
 * browser through IMvxWebBrowserTask.
 */
using System.Collections.Generic;
using MvvmCross.Commands;
using MvvmCross.Plugin.WebBrowser;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models.UI.Menu;

namespace Selnoren.Core.ViewModels.Main.Settings
{
    public class DisclaimerViewModel : BaseViewModel
    {
        private readonly IMvxWebBrowserTask _webBrowserTask;

        public DisclaimerViewModel(IMvxWebBrowserTask webBrowserTask)
        {
            _webBrowserTask = webBrowserTask;
        }

        public string DisclaimerDescriptionLabel => "DisclaimerDescription".Localize();
        public string PrivacyStatementUrlLabel => "PrivacyStatement".Localize();
        public string TermsAndConditionsUrlLabel => "TermsAndConditions".Localize();
        /// <summary>
        /// A constant here, not read from AppSettings.HasTermsAndConditions.
        /// </summary>
        public bool HasTermsAndConditions => true;

        /// <summary>
        /// The URL is read from AppSettings when the command runs, so the currently stored language
        /// decides the page. A new command is built on each property read.
        /// </summary>
        public IMvxCommand PrivacyCommand => new MvxCommand(() => { _webBrowserTask.ShowWebPage(AppSettings.PrivacyUrl); });
        public IMvxCommand TermsCommand => new MvxCommand(() => { _webBrowserTask.ShowWebPage(AppSettings.TermsConditionsUrl); });

        /// <summary>
        /// One back item bound to CloseCommand, shown on the left on iOS.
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

        public override string GetTitle()
        {
            return "TitleDislaimer".Localize();
        }
    }
}
