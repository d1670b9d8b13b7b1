using Selnoren.Apps.Domain.API;
using System.Drawing;

namespace Selnoren.Apps.Domain
{
    /// <summary>
    /// Per-brand configuration: names, links, feature switches and colors.
    /// </summary>
    public interface IAppSettings
    {
        /// <summary>
        /// The Name of the app in the appstore
        /// </summary>
        string StoreAppName { get; }

        /// <summary>
        /// The sublabel property of the app
        /// </summary>
        ESublabelConstants? SubLabel { get; }

        #region ApplicationName
        /// <summary>
        /// Name of the application, used in logging and SplashScreens
        /// </summary>
        string ApplicationName { get; }

        /// <summary>
        /// Name of the application with a space in between, this is used for text of full names.
        /// Can be empty if the name is not allowed to contain a space.
        /// </summary>
        string ApplicationFullNameWithSpace { get; }
        #endregion ApplicationName

        #region Support

        /// <summary>
        /// Support Contact Info: E-mailaddress
        /// </summary>
        string SupportEmail { get; }

        /// <summary>
        /// Support Contact Info: Phonenumber
        /// </summary>
        string SupportPhoneNumber { get; }

        /// <summary>
        /// Support Contact Info: Support Url
        /// </summary>
        string SupportUrl { get; }

        #endregion

        /// <summary>
        /// The url of the recaptcha service, 
        /// see https://www.google.com/recaptcha/about/
        /// </summary>
        string RecaptchaUrl { get; }

        #region Features
        /// <summary>
        /// Controls if the FeedBack page is enabled
        /// </summary>
        bool FeedBackEnabled { get; }

        /// <summary>
        /// Controls if the registration is supported in the app
        /// </summary>
        bool IsInAppRegistrationSupported { get; }

        /// <summary>
        /// Controls if the login is with email address is supported. Otherwise it will be a mobile number section (E.164 format)
        /// </summary>
        bool IsLoginWithEmailSupported { get; }

        /// <summary>
        /// Controls if the location external id is editable
        /// </summary>
        bool CanChangeLocationExternalId { get; }
        #endregion

        #region Terms & Conditions
        /// <summary>
        /// Indication if the App supports Terms and Conditions
        /// </summary>
        bool HasTermsAndConditions { get; }
        #endregion

        #region Settings
        /// <summary>
        /// Indication if the App has the settings page with questions, like notification setting
        /// </summary>
        bool HasSettingsQuestionsPage { get; }
        #endregion

        /// <summary>
        /// Indication if the App uses the new location flow
        /// </summary>
        bool HasNewLocationFlow { get; }

        /// <summary>
        /// Indication of the App has the new the help section
        /// </summary>
        bool HasHelp { get; }

        /// <summary>
        /// Property if the campingharborfilter is enabled in de location search
        /// </summary>
        bool HasCampingHarborFilter { get; }

        #region URLs
        /// <summary>
        /// URL to the Forgot Password page
        /// </summary>
        string ForgotPasswordUrl { get; }

        /// <summary>
        /// URL to the Registration page
        /// </summary>
        string RegisterUrl { get; }

        /// <summary>
        /// URL to the Terms And Conditions page
        /// </summary>
        string TermsConditionsUrl { get; }

        /// <summary>
        /// URL to the What page
        /// </summary>
        string WhatUrl { get; }

        /// <summary>
        /// URL to the How page
        /// </summary>
        string HowUrl { get; }

        /// <summary>
        /// URL to the Privacy page
        /// </summary>
        string PrivacyUrl { get; }

        /// <summary>
        /// URL to the Website
        /// </summary>
        string WebsiteUrl { get; }

        /// <summary>
        /// URL to the Fresh Desk
        /// </summary>
        string FreshDeskUrl { get; }

        /// <summary>
        /// URL to the Help page
        /// </summary>
        string HelpUrl { get; }
        #endregion
        /// <summary>
        /// Builds the top-up page address from the user token and the amount text.
        /// </summary>
        string GetTopupUrl(string token, string amount);

        /// <summary>
        /// Builds the page address for paying one invoice.
        /// </summary>
        string PayInvoiceUrl(string invoiceId);

        /// <summary>
        /// Builds the download address of an invoice PDF.
        /// </summary>
        string GetInvoicePDFDownloadUrl(string invoiceId);

        /// <summary>
        /// Graphic ids are long, matching IGraphicRepository.
        /// </summary>
        string GetGraphicsDownloadUrl(long graphicId);

        #region Colors
        /// <summary>
        /// The primary color of the application
        /// </summary>
        System.Drawing.Color Primary { get; }

        /// <summary>
        /// The primary dark color of the application
        /// </summary>
        System.Drawing.Color PrimaryDark { get; }

        /// <summary>
        /// The start/stop border color on the location detail page when the charger is active
        /// </summary>
        System.Drawing.Color StartStopBorderActive { get; }

        /// <summary>
        /// The start/stop border color on the location detail page when the charger not active
        /// </summary>
        System.Drawing.Color StartStopBorderInActive { get; }

        /// <summary>
        ///  The start/stop border color on the location detail page when the charger is waiting to be (dis)connected
        /// </summary>
        System.Drawing.Color StartStopBorderWaiting { get; }

        /// <summary>
        /// The main text color of the default app
        /// </summary>
        Color MainTextColor { get; }

        /// <summary>
        /// The sub text color of the default app
        /// </summary>
        Color SubTextColor { get; }

        /// <summary>
        /// The text color for when the color has a primary color background
        /// </summary>
        Color OverrideWhiteTextColor { get; }

        /// <summary>
        /// The text color for when the color has a white color background
        /// </summary>
        Color OverridePrimaryTxt { get; }

        /// <summary>
        /// The color of the background of a view
        /// </summary>
        Color DefaultBackGroundColor { get; }

        /// <summary>
        /// The color for the free/occupied state on the messages page
        /// </summary>
        Color OccupiedColor { get; }

        /// <summary>
        /// The color of the lines that separate stuff
        /// </summary>
        Color SeperatorColor { get; }

        /// <summary>
        /// The color to use for stuff that is not commonly in focus
        /// </summary>
        Color GrayColor { get; }

        /// <summary>
        /// The color to use for stuff that is red
        /// </summary>
        Color RedColor { get; }

        /// <summary>
        /// The color to use for clickable things and links
        /// </summary>
        Color LinkColor { get; }

        /// <summary>
        /// The background color used in navigation bars
        /// </summary>
        Color NavigationBarBackGroundColor { get; }

        /// <summary>
        /// The text color used in the navigation bars
        /// </summary>
        Color NavigationBarTextColor { get; }

        /// <summary>
        /// The color when the date selected on the calendar control
        /// </summary>
        Color CalendarSelectionColor { get; }

        /// <summary>
        /// The color when the data in the text boxes is invalid
        /// </summary>
        Color TxtFieldBorderErrorColor { get; }

        #endregion Colors
    }
}
