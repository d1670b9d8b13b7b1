using System.Threading.Tasks;

namespace Selnoren.Core.Helpers
{
    /// <summary>
    /// Gives the push token that is sent along with the login.
    /// </summary>
    public interface IFirebaseTokenHelper
    {
        Task<string> Token { get; }
    }
}
