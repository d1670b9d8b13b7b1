/*
 * Declares reservation calls keyed by location id and EServiceType. Days are passed in two forms:
 * a DateTime for time slots and location reservation, and long Unix values for ReserveDaysAsync
 * and the end-day lookup. Cancelling takes the reservation's long id and returns a
 * ReservationObject.
 */
using Selnoren.Apps.Domain.API;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selnoren.Core.Services.Interfaces.API
{
    public interface IReservationService
    {
        Task<List<ReservationObject>> GetSubscriptionReservationsAsync(string subscriptionId);
        Task<List<TimeSlot>> GetReservedTimeSlotsAsync(DateTime date, string locationId, EServiceType serviceType);
        Task<ReserveLocationObject> ReserveLocationAsync(DateTime date, string locationId, EServiceType serviceType);
        Task<ReservationObject> CancelReservationAsync(long reservationId);
        Task<ReservationObject> ReserveDaysAsync(List<SessionQuestion> parameters, long startUnix, long endUnix, string locationId);
        Task<IEnumerable<TimeSlot>> GetNotAvailableStartDaysAsync(string locationId, EServiceType serviceType);
        /// <summary>
        /// End days are asked for relative to a chosen startUnix, so the start day must be known
        /// before this call.
        /// </summary>
        Task<IEnumerable<TimeSlot>> GetNotAvailableEndDaysAsync(string locationId, EServiceType serviceType, long startUnix);
    }
}
