/*
 * Declares calls for platform data and texts. GetCachedText is the only synchronous member and
 * returns a PlatformTextObject for a string key.
 */
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.API.Responses;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selnoren.Core.Services.Interfaces.API
{
    public interface IPlatformService
    {
        Task<List<PlatformTextObject>> GetPlatformTextsAsync();
        Task<PlatformObject> GetPlatformAsync();
        Task RefreshTextCacheAsync();
        PlatformTextObject GetCachedText(string key);
        Task<MaintenanceResponse> GetMaintenanceStatusAsync();
    }
}
