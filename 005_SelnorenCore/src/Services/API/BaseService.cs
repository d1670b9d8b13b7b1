using System;
using System.Net.Http;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.API.Repositories;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Apps.Domain.Exceptions;
using Selnoren.Apps.Domain.Services;
using MvvmCross;

namespace Selnoren.Core.Services.API
{
    /// <summary>
    /// Base for API services. The login repository is resolved from the Mvx container in the
    /// constructor, so it must be registered before any service is created.
    /// </summary>
    public class BaseService
    {
        protected readonly ILocalStorageService LocalStorageService;
        private readonly ILoginRepository _loginRepository;
        
        public BaseService(ILocalStorageService localStorage)
        {
            LocalStorageService = localStorage;
            _loginRepository = Mvx.IoCProvider.Resolve<ILoginRepository>();
        }

        /// <summary>
        /// With no saved account this throws NotAuthenticated, outside the try so it isn't wrapped.
        /// After the expiry it logs in again with the stored credentials and saves the new token
        /// with a fresh 20-hour expiry.
        /// </summary>
        protected async System.Threading.Tasks.Task CheckAuthenticationStatusAsync()
        {
            var account = await LocalStorageService.GetSavedAccountAsync();

            if (account == null)
            {
                throw new RaltelorException(ExceptionCode.NotAuthenticated);
            }

            try
            {
                // The stored ticks are local time, so they are compared with DateTime.Now and not
                // UtcNow.
                var expireDateTime = new DateTime(account.ExpirationTimeStamp);

                if (DateTime.Now >= expireDateTime)
                {
                    var login = await _loginRepository.LoginAsync(new Login
                    {
                        Password = account.Password,
                        Email = account.Username
                    });

                    account.ApiToken = login.LoggedIn.Token;
                    account.ExpirationTimeStamp = DateTime.Now.AddHours(20).Ticks;
                    await LocalStorageService.SetSecureAsync(Apps.Domain.Enumeration.Keys.SavedAccount, account);
                }
            }
            catch (HttpRequestException)
            {
                //just forward
                throw;
            }
            catch (Exception e)
            {
                // Every other failure becomes AuthenticationException with the cause as inner
                // exception. Network errors pass through unchanged.
                throw new System.Security.Authentication.AuthenticationException("Token refreshing failed", e);
            }
        }

        /// <summary>
        /// A description wins and is thrown with the server's code. Otherwise UNKNOWN returns
        /// without throwing, a wrong token throws AuthenticationException, and any other code
        /// throws a generic UnknownError.
        /// </summary>
        public void CheckApiError(ApiException e)
        {
            if (!string.IsNullOrEmpty(e.Description))
            {
                throw new RaltelorException(e.Code, e.Description);
            }
            switch (e.Code)
            {
                case (int)RequestCode.UNKNOWN:
                    break;
                case (int) RequestCode.TOKEN__WRONG:
                    throw new System.Security.Authentication.AuthenticationException();
                default:
                    throw new RaltelorException(ExceptionCode.UnknownError);
            }
        }

        /// <summary>
        /// Every platform that isn't Android reports "IOS_APP".
        /// </summary>
        public string GetSourceChannel()
        {
            return Xamarin.Essentials.DeviceInfo.Platform == Xamarin.Essentials.DevicePlatform.Android
                ? "ANDROID_APP"
                : "IOS_APP";
        }
    }
}
