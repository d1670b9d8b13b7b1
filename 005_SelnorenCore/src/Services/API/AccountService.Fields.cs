/*
 * Declares the read-only dependencies AccountService works with: two repositories, the push token
 * helper, and the API and app settings. Being readonly, they can only be assigned at construction.
 */
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API.Repositories;
using Selnoren.Core.Helpers;

namespace Selnoren.Core.Services.API
{
    /// <summary>
    /// The fields that AccountService's constructor fills.
    /// </summary>
    public partial class AccountService
    {
        private readonly IAccountRepository _accountRepository;
        private readonly ILoginRepository _loginRepository;
        private readonly IFirebaseTokenHelper _fbTokenHelper;
        private readonly IApiSettings _apiSettings;
        private readonly IAppSettings _appSettings;
    }
}
