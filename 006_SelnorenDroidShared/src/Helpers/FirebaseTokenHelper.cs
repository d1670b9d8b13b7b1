/*
 * Returns the saved Firebase push token from the named preferences file as an already-completed
 * task, or an empty string if none is stored.
 */
using Selnoren.Core.Helpers;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Selnoren.Droid.Shared.Helpers
{
    public class FirebaseTokenHelper : IFirebaseTokenHelper
    {
        public Task<string> Token
        {
            get
            {
                // Read the fire-base token from the shared preferences
                return Task.FromResult(Preferences.Get("FireBaseToken", string.Empty, "INVFBM"));
            }
        }
    }
}
