/*
 * Fetches platform data through IPlatformRepository and caches platform texts in local storage.
 * Each fetch method catches ApiException and passes it to CheckApiError. If that call returns, the
 * method falls back to an empty list or null, so callers get a value instead of the exception.
 * RefreshTextCacheAsync stores the result of GetPlatformTextsAsync. GetCachedText then searches
 * the stored translations by identifier without a network call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.API.Repositories;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Apps.Domain.Exceptions;
using Selnoren.Apps.Domain.Services;
using Selnoren.Core.Services.Interfaces.API;

namespace Selnoren.Core.Services.API
{
    public class PlatformService : BaseService, IPlatformService
    {
        private readonly IApiSettings _apiSettings;
        private readonly IPlatformRepository _platformRepository;

        public PlatformService(ILocalStorageService localStorage,
            IApiSettings apiSettings,
            IPlatformRepository platformRepository) : base(localStorage)
        {
            _apiSettings = apiSettings;
            _platformRepository = platformRepository;
        }

        public async Task<List<PlatformTextObject>> GetPlatformTextsAsync()
        {
            try
            {
                var response = await _platformRepository.GetPlatformTextsAsync();

                // A null response, or a Response that is not a List<PlatformTextObject>, gives an
                // empty list.
                return (response?.Response as List<PlatformTextObject>) ?? new List<PlatformTextObject>();
            }
            catch (ApiException e)
            {
                CheckApiError(e);

            }

            return new List<PlatformTextObject>();

        }
        public async Task<PlatformObject> GetPlatformAsync()
        {
            try
            {
                var response = await _platformRepository.GetPlatformsAsync(_apiSettings.Platform);
                // Asks for the platform named in the API settings and keeps only the first match;
                // a null response gives null.
                return response?.Response.FirstOrDefault();
            }
            catch (ApiException e)
            {
                CheckApiError(e);
            }

            return null;
        }

        public async Task RefreshTextCacheAsync()
        {
            try
            {
                // API errors already become an empty list inside GetPlatformTextsAsync, so that
                // empty list is what gets stored under Keys.QuestionTextTranslations.
                var response = await GetPlatformTextsAsync();
                LocalStorageService.Set(Keys.QuestionTextTranslations, response);
            }
            catch (ApiException e)
            {
                CheckApiError(e);
            }
        }

        public PlatformTextObject GetCachedText(string key)
        {
            var result = LocalStorageService.GetQuestionTranslations();

            // Returns null when nothing is stored or when no entry's Identifier equals key.
            return result?.FirstOrDefault(x => x.Identifier == key);
        }

        public async Task<Apps.Domain.API.Responses.MaintenanceResponse> GetMaintenanceStatusAsync()
        {
            try
            {
                // Any exception, not only ApiException, is swallowed here and ends in the null
                // return below, so a failure looks the same as a null response.
                var response = await _platformRepository.GetMaintenanceStatusAsync();

                return response;
            }
            catch (Exception)
            {

            }

            return null;
        }
    }
}
