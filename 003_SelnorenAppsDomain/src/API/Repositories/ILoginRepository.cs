/*
 * Declares login, password change and logout; only login returns a LoginResponse with the
 * logged-in data and active sessions.
 */
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API.Responses;

namespace Selnoren.Apps.Domain.API.Repositories
{
    public interface ILoginRepository
    {
        Task<LoginResponse> LoginAsync(Login login);

        Task<ApiBaseResult> ChangePasswordAsync(ChangePassword model);

        Task<ApiBaseResult> LogoutAsync();
    }
}
