// Stand-in for the Android device (the host's part): the push token. As 006's FirebaseTokenHelper, it is read from
// Preferences "FireBaseToken" in the share "INVFBM" (empty until something stores one).
using System.Threading.Tasks;
using Selnoren.Core.Helpers;
using Xamarin.Essentials;

namespace Selnoren.Host.Services
{
    public class FirebaseTokenHelper : IFirebaseTokenHelper
    {
        public Task<string> Token
        {
            get
            {
                return Task.FromResult(Preferences.Get("FireBaseToken", string.Empty, "INVFBM"));
            }
        }
    }
}
