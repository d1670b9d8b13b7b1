/*
 * Reservation calls mapped onto REST verbs: GET for lookups, POST to create and PUT to cancel,
 * each awaited and returned unchanged. A day reservation takes three calls in order: unavailable
 * start days, then unavailable end days for the chosen start, then ReserveDaysAsync. Enum values
 * in queries are formatted by ToString, which gives the member name, the same text
 * StringEnumConverter writes in the bodies.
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
    public class ReservationRepository : BaseRepository, IReservationRepository
    {
        public ReservationRepository(IApiSettings settings, ILocalStorageService localStorageService) : base(settings, localStorageService)
        {
        }

        /// <summary>
        /// The request has no JSON form; its fields go into the path and the query.
        /// </summary>
        public async Task<ApiDataResult<IEnumerable<TimeSlot>>> GetReservedTimeSlotsAsync(GetTimeSlotRequest model)
        {
            // Each field is formatted by its own ToString, so ForDateUnix lands in date as a plain
            // number.
            return await GetAsync<ApiDataResult<IEnumerable<TimeSlot>>>($"/api-rest/location/{model.LocationId}/timeslots?serviceType={model.ServiceType}&date={model.ForDateUnix}");
        }

        public async Task<ApiDataResult<ReserveLocationObject>> ReserveLocationAsync(CreateLocationReservationModel request)
        {
            // The location id goes in the path and also, through the model's locationId key, in
            // the body.
            return await PostAsync<ApiDataResult<ReserveLocationObject>, CreateLocationReservationModel>($"/api-rest/location/{request.LocationId}/reserve", request);
        }

        public async Task<ApiDataResult<IEnumerable<ReservationObject>>> GetSubscriptionReservationsAsync(string subscriptionId)
        {
            return await GetAsync<ApiDataResult<IEnumerable<ReservationObject>>>($"/api-rest/subscription/{subscriptionId}/reservations");
        }

        public async Task<ApiDataResult<ReservationObject>> CancelReservationAsync(long reservationId)
        {
            // PUT without a body. For example, id 42 gives /api-rest/reservation/42/cancel.
            return await PutAsync<ApiDataResult<ReservationObject>>($"/api-rest/reservation/{reservationId}/cancel");
        }

        public async Task<ApiDataResult<IEnumerable<TimeSlot>>> GetNotAvailableStartDaysAsync(string locationId, EServiceType serviceType)
        {
            // EServiceType.OTHER is sent as serviceType=OTHER.
            return await GetAsync<ApiDataResult<IEnumerable<TimeSlot>>>($"/api-rest/location/{locationId}/startdays?serviceType={serviceType}");
        }

        public async Task<ApiDataResult<IEnumerable<TimeSlot>>> GetNotAvailableEndDaysAsync(string locationId, EServiceType serviceType, long startUnix)
        {
            return await GetAsync<ApiDataResult<IEnumerable<TimeSlot>>>($"/api-rest/location/{locationId}/enddays?serviceType={serviceType}&startTs={startUnix}");
        }

        public async Task<ApiDataResult<ReservationObject>> ReserveDaysAsync(CreateDaysReservationModel request, string locationId)
        {
            // locationId is a separate argument because CreateDaysReservationModel has no location
            // field.
            return await PostAsync<ApiDataResult<ReservationObject>, CreateDaysReservationModel>($"/api-rest/location/{locationId}/reservedays", request);
        }
    }
}
