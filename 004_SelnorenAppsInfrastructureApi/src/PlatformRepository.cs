/*
 * Platform lookups. Two GETs under /api-rest/platform return ApiDataResult lists. The maintenance
 * check uses the inherited GetJsonFromUrlAsync instead of a relative path.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.API.Repositories;
using Selnoren.Apps.Domain.API.Responses;
using Selnoren.Apps.Domain.Services;

namespace Selnoren.Apps.Infrastructure.Api
{
    public class PlatformRepository : BaseRepository, IPlatformRepository
    {
        public PlatformRepository(IApiSettings settings, ILocalStorageService localStorageService) : base(settings, localStorageService)
        {
        }

        public async Task<ApiDataResult<IEnumerable<PlatformObject>>> GetPlatformsAsync(string platformName)
        {
            // platformName fills the last path segment, so the name texts would reach the same
            // path as GetPlatformTextsAsync.
            return await GetAsync<ApiDataResult<IEnumerable<PlatformObject>>>($"/api-rest/platform/{platformName}");
        }

        /// <summary>
        /// The texts come in the language of the language header.
        /// </summary>
        public async Task<ApiDataResult<IEnumerable<PlatformTextObject>>> GetPlatformTextsAsync()
        {
            return await GetAsync<ApiDataResult<IEnumerable<PlatformTextObject>>>("/api-rest/platform/texts");
        }

        /// <summary>
        /// Reads IApiSettings.StatusUrl; null when it cannot be read.
        /// </summary>
        public async Task<MaintenanceResponse> GetMaintenanceStatusAsync()
        {
            // Unlike the other calls, no path is passed here; the base method picks the URL
            // itself.
            return await GetJsonFromUrlAsync();
        }
    }
}
