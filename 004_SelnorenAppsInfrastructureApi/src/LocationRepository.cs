/*
 * Reads location data: split and detailed views of one location, short location lists overall, by
 * location or by connector, and GPS locations with or without a filter. Every call is a GET except
 * the filtered query, which posts its filter. Errors surface as HttpException or ApiException when
 * the task is awaited.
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
    public class LocationRepository : BaseRepository, ILocationRepository
    {
        public LocationRepository(IApiSettings settings, ILocalStorageService localStorageService) : base(settings, localStorageService)
        {
        }

        public async Task<ApiDataResult<SplitLocation>> GetSplitLocationAsync(string locationId)
        {
            return await GetAsync<ApiDataResult<SplitLocation>>($"/api-rest/locations/split/{locationId}");
        }

        public async Task<ApiDataResult<IEnumerable<SimpleLocation>>> GetShortLocationByConnectorAsync(string connectorId)
        {
            // Looks up by connector id under getshortlocations/connector, whereas
            // GetShortLocationsAsync takes a location id on the same base path.
            return await GetAsync<ApiDataResult<IEnumerable<SimpleLocation>>>($"/api-rest/getshortlocations/connector/{connectorId}");
        }

        public async Task<ApiDataResult<IEnumerable<SimpleLocation>>> GetGpsLocationsAsync()
        {
            return await GetAsync<ApiDataResult<IEnumerable<SimpleLocation>>>($"/api-rest/gpslocations");
        }

        public async Task<ApiDataResult<IEnumerable<SimpleLocation>>> GetAllShortLocationsAsync()
        {
            return await GetAsync<ApiDataResult<IEnumerable<SimpleLocation>>>($"/api-rest/getshortlocations");
        }

        public async Task<ApiDataResult<IEnumerable<SimpleLocation>>> GetShortLocationsAsync(string locationId)
        {
            return await GetAsync<ApiDataResult<IEnumerable<SimpleLocation>>>($"/api-rest/getshortlocations/{locationId}");
        }

        public async Task<ApiDataResult<LocationDetailsObject>> GetLocationDetailsAsync(string locationId)
        {
            return await GetAsync<ApiDataResult<LocationDetailsObject>>($"/api-rest/location/{locationId}/details");
        }

        public async Task<ApiDataResult<IEnumerable<SimpleLocation>>> GetFilteredGpsLocationsAsync(FilteredGpsLocation location)
        {
            // The filter is posted with default serialization, so unset properties are sent as
            // JSON nulls rather than left out.
            return await PostAsync<ApiDataResult<IEnumerable<SimpleLocation>>, FilteredGpsLocation>($"/api-rest/gpslocations/filtered", location);
        }
    }
}
