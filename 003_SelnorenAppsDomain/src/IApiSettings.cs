/*
 * Supplies the API base and status addresses, the platform name, and the user token, which is
 * fetched asynchronously.
 */
using System.Threading.Tasks;

namespace Selnoren.Apps.Domain
{
    public interface IApiSettings
    {
        string BaseUrl { get; }
        string Platform { get; }
        string StatusUrl { get; }

        Task<string> GetUserToken();
    }
}
