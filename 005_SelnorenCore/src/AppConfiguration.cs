/*
 * Supplies the app's fixed settings through one object: API and website addresses, support
 * contacts, application names, feature switches and the colour palette. Its properties are
 * expression-bodied, so each read recomputes the value. Site links, top-up and invoice addresses
 * therefore pick up a language change in local storage without the object being rebuilt. The local
 * storage service is the only state it holds. Everything else is a constant or is derived from
 * other properties, so editing one base colour changes several others with it.
 */
using System;
using System.Drawing;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Services;

namespace Selnoren.Core
{
    /// <summary>
    /// Implements IApiSettings and IAppSettings with fixed endpoints, texts and colours. Most site
    /// links are built per call from the language currently saved in local storage. BaseUrl and
    /// StatusUrl are read from the environment variables SELNOREN_BASE_URL and SELNOREN_STATUS_URL
    /// first.
    /// </summary>
    public class AppConfiguration : IApiSettings, IAppSettings
    {
        /// <summary>
        /// Consulted on every read of a language-dependent link and on every GetUserToken call;
        /// nothing read from it is cached.
        /// </summary>
        private readonly ILocalStorageService _localStorageService;

        public AppConfiguration(ILocalStorageService localStorageService)
        {
            _localStorageService = localStorageService;
        }
        
        #region API endpoints

        public string AppCenterKeyiOS => "YOUR_APPCENTER_IOS_KEY";
        public string AppCenterKeyAndroid => "YOUR_APPCENTER_ANDROID_KEY";

        /// <summary>
        /// Other addresses append paths such as "status" or "api-rest/..." directly to BaseUrl, so
        /// an override must end with a slash, as the fallback does.
        /// </summary>
        public string BaseUrl => Environment.GetEnvironmentVariable("SELNOREN_BASE_URL") ?? "https://api.service-provider.example/";
        /// <summary>
        /// With only SELNOREN_BASE_URL set, the status address follows that base, as the base plus
        /// "status".
        /// </summary>
        public string StatusUrl => Environment.GetEnvironmentVariable("SELNOREN_STATUS_URL") ?? BaseUrl + "status";
        public string WebsiteUrl => "https://laundry-portal.example";
        public string Platform => "appwash";

        public virtual string SupportEmail => "support@laundry-portal.example";
        public string SupportPhoneNumber => "YOUR_SUPPORT_PHONE_NUMBER";
        /// <summary>
        /// If no language has been stored, LocalStorageService.Get returns null and the link gets
        /// an empty segment, WebsiteUrl + "//need-help/#contact". SupportUrl and FreshDeskUrl build
        /// identical addresses, as do HowUrl and HelpUrl.
        /// </summary>
        public string SupportUrl => WebsiteUrl + "/" + _localStorageService.Get<string>(Apps.Domain.Enumeration.Keys.SelectedLanguageCultureInfoName) + "/need-help/#contact";
        public string PrivacyUrl => WebsiteUrl + "/" + _localStorageService.Get<string>(Apps.Domain.Enumeration.Keys.SelectedLanguageCultureInfoName) + "/privacy/";
        public string ForgotPasswordUrl => WebsiteUrl + "/" + _localStorageService.Get<string>(Apps.Domain.Enumeration.Keys.SelectedLanguageCultureInfoName) + "/forgot-password";
        public string TermsConditionsUrl => WebsiteUrl + "/" + _localStorageService.Get<string>(Apps.Domain.Enumeration.Keys.SelectedLanguageCultureInfoName) + "/terms-and-conditions/";
        public string WhatUrl => WebsiteUrl + "/" + _localStorageService.Get<string>(Apps.Domain.Enumeration.Keys.SelectedLanguageCultureInfoName) + "/about-us/";
        public string HowUrl => WebsiteUrl + "/" + _localStorageService.Get<string>(Apps.Domain.Enumeration.Keys.SelectedLanguageCultureInfoName) + "/need-help/";
        public string HelpUrl => WebsiteUrl + "/" + _localStorageService.Get<string>(Apps.Domain.Enumeration.Keys.SelectedLanguageCultureInfoName) + "/need-help/";
        public string FreshDeskUrl => WebsiteUrl + "/" + _localStorageService.Get<string>(Apps.Domain.Enumeration.Keys.SelectedLanguageCultureInfoName) + "/need-help/#contact";
        public string RegisterUrl => WebsiteUrl + "/" + _localStorageService.Get<string>(Apps.Domain.Enumeration.Keys.SelectedLanguageCultureInfoName) + "/register/";
        public string RecaptchaUrl => WebsiteUrl + "/" + _localStorageService.Get<string>(Apps.Domain.Enumeration.Keys.SelectedLanguageCultureInfoName) + "/recaptcha/";
        
        /// <summary>
        /// Reads the saved account from secure storage on each call; when none is returned, the
        /// null-conditional gives null instead of throwing.
        /// </summary>
        public async System.Threading.Tasks.Task<string> GetUserToken()
        {
            return (await _localStorageService.GetSavedAccountAsync())?.ApiToken;
        }

        public string ApplicationName => "appWash by Torrito";
        public string ApplicationFullNameWithSpace => "appWash by Torrito";
        public string StoreAppName => "appWash by Torrito";

        /// <summary>
        /// None of the sublabels is this app's, so requests carry no sublabel.
        /// </summary>
        public ESublabelConstants? SubLabel => null;

        /// <summary>
        /// Token and amount are inserted without escaping, so callers pass URL-ready text. For
        /// example, token "abc" and amount "10" give ...topup?token=abc&amp;amount=10, followed by
        /// the platform, returntoapp=true and the stored language. Unlike the other site links, the
        /// language goes in a query parameter rather than the path.
        /// </summary>
        public string GetTopupUrl(string token, string amount)
        {
            return WebsiteUrl + "/mollie/topup?token=" + token + "&amount=" + amount + "&platform=" + Platform + "&returntoapp=true&language=" + _localStorageService.Get<string>(Apps.Domain.Enumeration.Keys.SelectedLanguageCultureInfoName);
        }

        public string PayInvoiceUrl(string invoiceId)
        {
            // For example, invoiceId "123" gives WebsiteUrl + "/" + stored language +
            // "/invoices/123".
            return WebsiteUrl + "/" + _localStorageService.Get<string>(Apps.Domain.Enumeration.Keys.SelectedLanguageCultureInfoName) + "/invoices/" + invoiceId;
        }

        /// <summary>
        /// The same addresses the repositories read the invoice file and the graphics from.
        /// </summary>
        public string GetInvoicePDFDownloadUrl(string invoiceId)
        {
            return BaseUrl + "api-rest/account/invoices/" + invoiceId + "/file";
        }

        public string GetGraphicsDownloadUrl(long graphicId)
        {
            // For example, graphicId 42 gives BaseUrl + "api-rest/graphic/42"; the long is
            // appended as plain digits.
            return BaseUrl + "api-rest/graphic/" + graphicId;
        }

        #endregion

        #region Features

        /// <summary>
        /// Constant switches read elsewhere in the app; a change here affects every place that
        /// checks them.
        /// </summary>
        public bool FeedBackEnabled => true;
        public bool IsInAppRegistrationSupported => true;
        /// <summary>
        /// Registration makes the e-mail address the user name, so the log-in asks for it.
        /// </summary>
        public bool IsLoginWithEmailSupported => true;
        public bool CanChangeLocationExternalId => true;
        public bool HasTermsAndConditions => true;
        public bool HasSettingsQuestionsPage => true;
        public bool HasNewLocationFlow => true;
        public bool HasHelp => true;
        /// <summary>
        /// The camping/harbour filter would leave out launderettes.
        /// </summary>
        public bool HasCampingHarborFilter => false;

        #endregion

        #region Colors styles

        /// <summary>
        /// Primary and PrimaryDark hold the same value. Primary also drives CalendarSelectionColor
        /// and StartStopBorderActive, so editing it recolours those too.
        /// </summary>
        public Color Primary => Color.FromArgb(155, 187, 173);
        public Color PrimaryDark => Color.FromArgb(155, 187, 173);

        // TextColors
        public Color MainTextColor => Color.FromArgb(0, 51, 51);
        public Color OverrideWhiteTextColor => Color.FromArgb(255, 255, 255);

        // BackGroundColors
        public Color DefaultBackGroundColor => Color.FromArgb(255, 255, 255);
        /// <summary>
        /// GrayColor feeds SubTextColor, and LightGrayColor feeds SeperatorColor and
        /// StartStopBorderInActive. The derived colours are expressions, not copies, so they follow
        /// any edit.
        /// </summary>
        public Color GrayColor => Color.FromArgb(146, 146, 146);
        public Color LightGrayColor => Color.FromArgb(203, 203, 203);
        public Color SubTextColor => GrayColor;
        /// <summary>
        /// Returns MainTextColor, so it changes whenever the main text colour does.
        /// </summary>
        public Color OverridePrimaryTxt => MainTextColor;
        /// <summary>
        /// Defined through NavigationBarBackGroundColor, as is StartStopBorderWaiting, so the
        /// navigation bar, the occupied state and the waiting border always share one colour.
        /// </summary>
        public Color OccupiedColor => NavigationBarBackGroundColor;
        public Color SeperatorColor => LightGrayColor;
        /// <summary>
        /// Also returned by TxtFieldBorderErrorColor.
        /// </summary>
        public Color RedColor => Color.FromArgb(255, 0, 0);
        public Color TxtFieldBorderErrorColor => RedColor;
        public Color CalendarSelectionColor => Primary;

        // Start/stop borders
        public Color StartStopBorderActive => Primary;
        public Color StartStopBorderInActive => LightGrayColor;
        public Color StartStopBorderWaiting => NavigationBarBackGroundColor;

        //Link Colors
        public Color LinkColor => Color.FromArgb(0, 51, 51);

        // Navigation/TopBar colors
        public Color NavigationBarBackGroundColor => Color.FromArgb(255, 51, 0);
        public Color NavigationBarTextColor => Color.FromArgb(255, 255, 255);

        #endregion
    }
}
