/*
 * Declares asynchronous location lookups. These return SimpleLocation lists by connector, by
 * location id, by GPS or filtered GPS input, or for all locations, plus split and detailed views
 * of one location. Every call returns an ApiDataResult, so failures show through its error fields.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API.Responses;

namespace Selnoren.Apps.Domain.API.Repositories
{
    public interface ILocationRepository
    {
        Task<ApiDataResult<IEnumerable<SimpleLocation>>> GetShortLocationByConnectorAsync(string connectorId);
        Task<ApiDataResult<IEnumerable<SimpleLocation>>> GetGpsLocationsAsync();
        Task<ApiDataResult<IEnumerable<SimpleLocation>>> GetAllShortLocationsAsync();
        Task<ApiDataResult<IEnumerable<SimpleLocation>>> GetShortLocationsAsync(string locationId);
        Task<ApiDataResult<SplitLocation>> GetSplitLocationAsync(string locationId);
        Task<ApiDataResult<LocationDetailsObject>> GetLocationDetailsAsync(string locationId);
        Task<ApiDataResult<IEnumerable<SimpleLocation>>> GetFilteredGpsLocationsAsync(FilteredGpsLocation location);
    }
}
