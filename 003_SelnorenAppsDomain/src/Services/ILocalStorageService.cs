/*
 * Local storage keyed by Keys offers synchronous get, set and remove, asynchronous secure get and
 * set, and a full clear, plus helpers for the saved account and question translations.
 */
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Database;
using Selnoren.Apps.Domain.Enumeration;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selnoren.Apps.Domain.Services
{
  public interface ILocalStorageService
  {
    void Clear();
    T Get<T>(Keys key);
    void Set<T>(Keys key, T data);
    void Remove(Keys key);
    Task<T> GetSecureAsync<T>(Keys key);
    Task SetSecureAsync<T>(Keys key, T data);
    Task<SavedAccount> GetSavedAccountAsync();
    List<PlatformTextObject> GetQuestionTranslations();
  }
}
