/*
 * Persists app data as JSON strings, in Xamarin.Essentials Preferences or in SecureStorage for
 * secret values, keyed by the name of each Keys member. Reads deserialize with Newtonsoft.Json and
 * fall back to the type's default when nothing usable is stored.
 */
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Database;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Apps.Domain.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Selnoren.Droid.Shared.Services
{
    public class LocalStorageService : ILocalStorageService
    {
        public void Clear()
        {
            // Clear device's preferences.
            var tempToken = Get<string>(Keys.Token);
            var firstStart = Get<bool>(Keys.FirstStart);
            var push_enabled = Get<bool>(Keys.PushEnabled);
            var version = Get<string>(Keys.AppVersion);

            // Both stores are wiped only after the four values above are read. Those values are
            // then written back, so the token, first-start flag, push setting and app version
            // survive.
            Preferences.Clear();
            SecureStorage.RemoveAll();

            // Values that were never set come back as default and are written anyway: an unset
            // token is stored as JSON null and still reads as null.
            Set(Keys.Token, tempToken);
            Set(Keys.FirstStart, firstStart);
            Set(Keys.PushEnabled, push_enabled);
            Set(Keys.AppVersion, version);
        }

        #region DataCollection

        public T Get<T>(Keys key)
        {
            // The key is the enum member name, so Keys.Token is stored under 'Token', and renaming
            // a member leaves its old data unreachable.
            string json = Preferences.Get(key.ToString(), string.Empty);

            if (!string.IsNullOrEmpty(json))
            {
                // Malformed JSON throws here; unlike GetSecureAsync, this method has no catch.
                var obj = JsonConvert.DeserializeObject<T>(json);

                if (obj != null)
                {
                    return obj;
                }

                return default;
            }

            return default;
        }

        public void Set<T>(Keys key, T data)
        {
            Preferences.Set(key.ToString(), JsonConvert.SerializeObject(data));
        }

        public void Remove(Keys key)
        {
            Preferences.Remove(key.ToString());
        }

        #endregion DataCollection

        #region SecureData

        public async Task<T> GetSecureAsync<T>(Keys key)
        {
            try
            {
                // Missing keys, SecureStorage errors and bad JSON all end in default.
                var obj = await SecureStorage.GetAsync(key.ToString());

                if (!string.IsNullOrWhiteSpace(obj))
                {
                    return JsonConvert.DeserializeObject<T>(obj);
                }
            }
            catch (Exception)
            {
            }

            return default;
        }

        public async Task SetSecureAsync<T>(Keys key, T data)
        {
            var obj = JsonConvert.SerializeObject(data);
            await SecureStorage.SetAsync(key.ToString(), obj);
        }

        #endregion SecureData

        #region Methods

        public Task<SavedAccount> GetSavedAccountAsync()
        {
            return GetSecureAsync<SavedAccount>(Keys.SavedAccount);
        }

        public List<PlatformTextObject> GetQuestionTranslations()
        {
            return Get<List<PlatformTextObject>>(Keys.QuestionTextTranslations);
        }

        #endregion Methods
    }
}
