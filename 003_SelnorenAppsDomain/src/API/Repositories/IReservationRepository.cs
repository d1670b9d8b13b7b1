using Selnoren.Apps.Domain.API.Responses;
using Selnoren.Apps.Domain.Enumeration;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selnoren.Apps.Domain.API.Repositories
{
  /// <summary>
  /// Booking calls return their payload inside ApiDataResult, so callers check that wrapper for an
  /// error before reading data. End-day lookup needs startUnix, so the start day is chosen first.
  /// </summary>
  public interface IReservationRepository
  {
    /// <summary>
    /// Gets all time slots that are reserved for given location
    /// </summary>
    Task<ApiDataResult<IEnumerable<TimeSlot>>> GetReservedTimeSlotsAsync(GetTimeSlotRequest model);

    /// <summary>
    /// Reserves a location time slot
    /// </summary>
    Task<ApiDataResult<ReserveLocationObject>> ReserveLocationAsync(CreateLocationReservationModel request);

    /// <summary>
    /// Gets subscription's reservations
    /// </summary>
    Task<ApiDataResult<IEnumerable<ReservationObject>>> GetSubscriptionReservationsAsync(string subscriptionId);

    /// <summary>
    /// Cancells a reservation
    /// </summary>
    Task<ApiDataResult<ReservationObject>> CancelReservationAsync(long reservationId);

    /// <summary>
    /// Gets start days date slots that are not available for a reservation
    /// </summary>
    Task<ApiDataResult<IEnumerable<TimeSlot>>> GetNotAvailableStartDaysAsync(string locationId, EServiceType serviceType);

    /// <summary>
    /// Gets end days date slots that are not available for a reservation
    /// </summary>
    Task<ApiDataResult<IEnumerable<TimeSlot>>> GetNotAvailableEndDaysAsync(string locationId, EServiceType serviceType, long startUnix);

    /// <summary>
    /// Reserves a day
    /// </summary>
    Task<ApiDataResult<ReservationObject>> ReserveDaysAsync(CreateDaysReservationModel request, string locationId);
  }
}
