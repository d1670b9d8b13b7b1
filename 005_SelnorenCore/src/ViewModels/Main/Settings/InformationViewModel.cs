/*
 * Shows disclaimer text and three links (privacy statement, terms and conditions, and an about
 * page). Each link opens a URL from AppSettings in the browser through the injected
 * IMvxWebBrowserTask. HasTermsAndConditions lets the view hide the terms link. The menu holds only
 * a back item.
 */
using System.Collections.Generic;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models.UI.Menu;
using MvvmCross.Commands;
using MvvmCross.Plugin.WebBrowser;

namespace Selnoren.Core.ViewModels.Main.Settings
{
    public class InformationViewModel : BaseViewModel
    {
        #region Private variables

        private readonly IMvxWebBrowserTask _webBrowserTask;

        #endregion

        /// <summary>
        /// The web browser task comes from the container through the constructor and is only used
        /// by the three link commands.
        /// </summary>
        public InformationViewModel(IMvxWebBrowserTask webBrowserTask)
        {
            _webBrowserTask = webBrowserTask;
        }

        #region Labels
        public string DisclaimerDescriptionLabel => "DisclaimerDescription".Localize();

        public string PrivacyStatementUrlLabel => "PrivacyStatement".Localize();

        public string TermsAndConditionsUrlLabel => "TermsAndConditions".Localize();

        public string AboutUrlLabel => "WhatAanUitNet".Localize();
        #endregion

        #region Bindable Properties

        /// <summary>
        /// This is read from AppSettings on every get and never raises PropertyChanged, so a later
        /// change does not update an existing binding.
        /// </summary>
        public bool HasTermsAndConditions => AppSettings.HasTermsAndConditions;

        #endregion

        #region Bindable Commands

        /// <summary>
        /// Each read of a command property creates a new MvxCommand. The URL is read from
        /// AppSettings only when the command executes.
        /// </summary>
        public IMvxCommand PrivacyCommand => new MvxCommand(() => _webBrowserTask.ShowWebPage(AppSettings.PrivacyUrl));
        public IMvxCommand TermsCommand => new MvxCommand(() => _webBrowserTask.ShowWebPage(AppSettings.TermsConditionsUrl));
        public IMvxCommand AboutCommand => new MvxCommand(() => _webBrowserTask.ShowWebPage(AppSettings.WhatUrl));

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
        public override string GetTitle() => "Information".Localize();
    }
}
