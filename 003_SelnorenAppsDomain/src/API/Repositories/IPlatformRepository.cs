/*
 * Declares platform lookups by name, platform texts and the maintenance status;
 * MaintenanceResponse does not derive from ApiBaseResult, so that call carries no error code.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API.Responses;

namespace Selnoren.Apps.Domain.API.Repositories
{
    public interface IPlatformRepository
    {
        Task<ApiDataResult<IEnumerable<PlatformObject>>> GetPlatformsAsync(string platformName);
        Task<ApiDataResult<IEnumerable<PlatformTextObject>>> GetPlatformTextsAsync();
        Task<MaintenanceResponse> GetMaintenanceStatusAsync();
    }
}
