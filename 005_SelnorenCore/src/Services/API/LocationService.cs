/*
 * Wraps a location repository so callers get plain results: list queries come back sorted by
 * TopLevelName, and single-item queries return the response payload or its first element. Every
 * call runs inside a try that catches only ApiException and hands it to CheckApiError from
 * BaseService, and if that returns the method falls back to an empty list or null. Only the
 * split-location and location-details lookups first await CheckAuthenticationStatusAsync, and they
 * do it before the try, so an ApiException raised there reaches the caller.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.API.Repositories;
using Selnoren.Apps.Domain.Exceptions;
using Selnoren.Apps.Domain.Services;
using Selnoren.Core.Services.Interfaces.API;

namespace Selnoren.Core.Services.API
{
    public class LocationService : BaseService, ILocationService
    {
        /// <summary>
        /// Set once by the constructor; every method reads through it and none replaces it.
        /// </summary>
        private readonly ILocationRepository _locationRepository;

        public LocationService(ILocalStorageService localStorage, ILocationRepository locationRepository) : base(localStorage)
        {
            _locationRepository = locationRepository;
        }

        public async Task<List<SimpleLocation>> GetLocationsAsync()
        {
            try
            {
                // OrderBy is a stable sort on TopLevelName, so entries named "B", "A", "A" come
                // back as "A", "A", "B" with the two "A" entries in their received order; a null
                // repository result becomes an empty list.
                return (await _locationRepository.GetGpsLocationsAsync())?.Response.OrderBy(x => x.TopLevelName).ToList() ?? new List<SimpleLocation>();
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }

            // Reached only when CheckApiError returns without throwing, so callers get an empty
            // list rather than an exception.
            return new List<SimpleLocation>();
        }

        public async Task<SplitLocation> GetSplitLocationAsync(string id)
        {
            // Awaited outside the try, so any exception it raises is not handled by the catch
            // below.
            await CheckAuthenticationStatusAsync();
            try
            {
                return (await _locationRepository.GetSplitLocationAsync(id))?.Response;
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }

            return null;
        }

        public async Task<SimpleLocation> GetShortLocationByConnectorAsync(string connectorId)
        {
            try
            {
                // Only the first matching location is returned; an empty response gives null, the
                // same value as the error path.
                return (await _locationRepository.GetShortLocationByConnectorAsync(connectorId))?.Response.FirstOrDefault();
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }

            return null;
        }

        public async Task<List<SimpleLocation>> GetAllShortLocationsAsync()
        {
            try
            {
                return (await _locationRepository.GetAllShortLocationsAsync())?.Response.OrderBy(item => item.TopLevelName).ToList() ?? new List<SimpleLocation>();
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }

            return new List<SimpleLocation>();
        }

        public async Task<List<SimpleLocation>> GetShortLocationsAsync(string locationId)
        {
            try
            {
                return (await _locationRepository.GetShortLocationsAsync(locationId))?.Response.OrderBy(item => item.TopLevelName).ToList() ?? new List<SimpleLocation>();
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }

            return new List<SimpleLocation>();
        }

        public async Task<LocationDetailsObject> GetLocationDetailsAsync(string id)
        {
            await CheckAuthenticationStatusAsync();
            try
            {
                return (await _locationRepository.GetLocationDetailsAsync(id))?.Response;
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }

            return null;
        }

        public async Task<List<SimpleLocation>> GetFilteredGpsLocationsAsync(FilteredGpsLocation location)
        {
            try
            {
                return (await _locationRepository.GetFilteredGpsLocationsAsync(location))?.Response.OrderBy(x => x.TopLevelName).ToList() ?? new List<SimpleLocation>();
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }

            return new List<SimpleLocation>();
        }
    }
}
