/*
 * Downloads a graphic's raw bytes by id, returning null when the server answers with a non-success
 * status.
 */
using System.Threading.Tasks;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API.Repositories;
using Selnoren.Apps.Domain.Services;

namespace Selnoren.Apps.Infrastructure.Api
{
    public class GraphicRepository : BaseRepository, IGraphicRepository
    {
        public GraphicRepository(IApiSettings apiSettings, ILocalStorageService localStorageService) : base(apiSettings,
            localStorageService)
        {
        }

        public async Task<byte[]> GetGraphicAsync(long graphicId)
        {
            // This path has no leading slash, so it resolves under BaseUrl's own path rather than
            // at the host root.
            return await GetBlobAsync($"api-rest/graphic/{graphicId}");
        }
    }
}
