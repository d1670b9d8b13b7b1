using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Database;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Apps.Domain.Services;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Selnoren.Core.Services
{
    /// <summary>
    /// Stores plain values as JSON strings in Preferences and sensitive values in SecureStorage,
    /// both keyed by the Keys enum name.
    /// </summary>
    public class LocalStorageService : ILocalStorageService
    {
        /// <summary>
        /// Wipes all stored data but keeps the selected language and two flags. They are read
        /// before the wipe and written back afterwards, so the order of these steps matters.
        /// </summary>
        public void Clear()
        {
            var lastCultureInfoName = Get<string>(Keys.SelectedLanguageCultureInfoName);
            var popUpConnection = Get<bool>(Keys.PopUpConnectionProblems);
            var tcVersionChange = Get<bool>(Keys.TcVersionChange);

            Preferences.Clear();
            SecureStorage.RemoveAll();

            Set(Keys.SelectedLanguageCultureInfoName, lastCultureInfoName);
            Set(Keys.PopUpConnectionProblems, popUpConnection);
            Set(Keys.TcVersionChange, tcVersionChange);
        }
        
        /// <summary>
        /// Retrieves locally stored data by <seealso cref="Keys"/> and converts it into a given type
        /// </summary>
        /// <returns>The converted data or Null of the data is not found</returns>
        public T Get<T>(Keys key)
        {
            // A missing key and a stored empty string both come back as default(T). For example,
            // Get<bool> returns false when nothing is stored.
            var textData = Preferences.Get(key.ToString(), string.Empty);
            if (!string.IsNullOrEmpty(textData))
            {
                var data = JsonConvert.DeserializeObject<T>(textData);
                if (data != null)
                    return data;
                return default;
            }

            return default;
        }

        /// <summary>
        /// Stores data locally, removes existing values under the same <see cref="Keys"/> 
        /// </summary>
        public void Set<T>(Keys key, T data)
        {
            Preferences.Set(key.ToString(), JsonConvert.SerializeObject(data));
        }

        public void Remove(Keys key)
        {
            Preferences.Remove(key.ToString());
        }

        /// <summary>
        /// Returns Secure locally stored data based on given <paramref name="key" />
        /// </summary>
        /// <typeparam name="T">Type of data to return</typeparam>
        public async Task<T> GetSecureAsync<T>(Keys key)
        {
            try
            {
                // Any exception, such as an unreadable keystore or invalid JSON, is swallowed and
                // default(T) is returned. Callers must therefore handle null.
                var data = await SecureStorage.GetAsync(key.ToString());

                if (!string.IsNullOrWhiteSpace(data))
                    return JsonConvert.DeserializeObject<T>(data);
            }
            catch (Exception)
            {
                // ignored
            }

            return default;
        }

        /// <summary>
        /// Stores Secure data with a specific key locally. deletes uleft values under the same <paramref name="key" />
        /// </summary>
        public async Task SetSecureAsync<T>(Keys key, T data)
        {
            // Unlike the getter, this does not catch exceptions, so they reach the caller.
            await SecureStorage.SetAsync(key.ToString(), JsonConvert.SerializeObject(data));
        }

        public Task<SavedAccount> GetSavedAccountAsync()
        {
            return GetSecureAsync<SavedAccount>(Keys.SavedAccount);
        }

        public List<PlatformTextObject> GetQuestionTranslations()
        {
            return Get<List<PlatformTextObject>>(Keys.QuestionTextTranslations);
        }
    }
}
