/*
 * Declares asynchronous location lookups: lists of SimpleLocation, one SimpleLocation found by
 * connector id, a SplitLocation or LocationDetailsObject by id, and a list narrowed by a
 * FilteredGpsLocation argument.
 */
using Selnoren.Apps.Domain.API;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selnoren.Core.Services.Interfaces.API
{
    public interface ILocationService
    {
        Task<List<SimpleLocation>> GetLocationsAsync();
        Task<List<SimpleLocation>> GetAllShortLocationsAsync();
        Task<List<SimpleLocation>> GetShortLocationsAsync(string locationId);
        Task<SimpleLocation> GetShortLocationByConnectorAsync(string connectorId);
        Task<SplitLocation> GetSplitLocationAsync(string id);
        Task<LocationDetailsObject> GetLocationDetailsAsync(string id);
        Task<List<SimpleLocation>> GetFilteredGpsLocationsAsync(FilteredGpsLocation location);
    }
}
