/*
 * Login, password change and logout calls. Each forwards to the inherited PostAsync with a fixed
 * path under /api-rest/login and returns its task without awaiting it.
 */
using System.Threading.Tasks;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.API.Repositories;
using Selnoren.Apps.Domain.API.Responses;
using Selnoren.Apps.Domain.Services;

namespace Selnoren.Apps.Infrastructure.Api
{
    public class LoginRepository : BaseRepository, ILoginRepository
    {
        public LoginRepository(IApiSettings settings, ILocalStorageService localStorageService) : base(settings,
            localStorageService)
        {
        }

        /// <summary>
        /// Unlike the other two calls, this one replies with a LoginResponse rather than an
        /// ApiBaseResult.
        /// </summary>
        public Task<LoginResponse> LoginAsync(Login login)
        {
            return PostAsync<LoginResponse, Login>("/api-rest/login", login);
        }

        public Task<ApiBaseResult> ChangePasswordAsync(ChangePassword model)
        {
            // The body is serialized with ChangePassword's keys, oldPassword and newPassword.
            return PostAsync<ApiBaseResult, ChangePassword>("/api-rest/login/changepassword", model);
        }

        /// <summary>
        /// Sent without a body; the token header names the session that ends.
        /// </summary>
        public Task<ApiBaseResult> LogoutAsync()
        {
            return PostAsync<ApiBaseResult>("/api-rest/login/logout");
        }
    }
}
