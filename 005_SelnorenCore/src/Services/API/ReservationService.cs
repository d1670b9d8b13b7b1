/*
 * Builds reservation requests from method arguments and forwards them to IReservationRepository.
 * The requests cover reserved slots, location and day reservations, subscription reservations,
 * cancellation, and unavailable start or end days. Every method catches only ApiException and
 * hands it to CheckApiError. If that call returns, the method answers with an empty list for list
 * queries or null for the others. Other exceptions reach the caller, such as a failed int.Parse in
 * ReserveDaysAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.API.Repositories;
using Selnoren.Apps.Domain.Exceptions;
using Selnoren.Apps.Domain.Services;
using Selnoren.Core.Services.Interfaces.API;

namespace Selnoren.Core.Services.API
{
    public class ReservationService : BaseService, IReservationService
    {
        private readonly IReservationRepository _reservationRepository;

        public ReservationService(ILocalStorageService localStorage, IReservationRepository reservationRepository) : base(localStorage)
        {
            _reservationRepository = reservationRepository;
        }


        public async Task<List<TimeSlot>> GetReservedTimeSlotsAsync(System.DateTime date, string locationId, EServiceType serviceType)
        {
            try
            {
                var getLocationRequest = new GetTimeSlotRequest()
                {
                    ForDate = date,
                    LocationId = locationId,
                    ServiceType = serviceType
                };

                var response = await _reservationRepository.GetReservedTimeSlotsAsync(getLocationRequest);

                // Because of the as-cast, a null response and a Response of another collection
                // type both yield an empty list rather than null.
                return (response?.Response as List<TimeSlot>) ?? new List<TimeSlot>();

            }
            catch (ApiException e)
            {
                CheckApiError(e);

            }

            return new List<TimeSlot>();
        }

        public async Task<ReserveLocationObject> ReserveLocationAsync(System.DateTime date, string locationId, EServiceType serviceType)
        {
            try
            {
                // The date argument becomes StartReservation; only the location, service type,
                // start and source channel are set.
                var createLocationReservationModel = new CreateLocationReservationModel()
                {
                    LocationId = locationId,
                    ServiceType = serviceType,
                    StartReservation = date,
                    SourceChannel = GetSourceChannel()
                };

                var response = await _reservationRepository.ReserveLocationAsync(createLocationReservationModel);

                // Returns null both for a null repository response and after a handled API error.
                return response?.Response;

            }
            catch (ApiException e)
            {
                CheckApiError(e);

            }

            return null;
        }

        public async Task<List<ReservationObject>> GetSubscriptionReservationsAsync(string subscriptionId)
        {
            try
            {
                var response = await _reservationRepository.GetSubscriptionReservationsAsync(subscriptionId);

                return (response?.Response as List<ReservationObject>) ?? new List<ReservationObject>();
            }
            catch (ApiException e)
            {
                CheckApiError(e);

            }

            return new List<ReservationObject>();
        }

        public async Task<ReservationObject> CancelReservationAsync(long reservationId)
        {
            try
            {
                var response = await _reservationRepository.CancelReservationAsync(reservationId);

                return response?.Response;
            }
            catch (ApiException e)
            {
                CheckApiError(e);

            }

            return null;
        }

        public async Task<ReservationObject> ReserveDaysAsync(List<SessionQuestion> parameters, long startUnix, long endUnix, string locationId)
        {
            try
            {
                // Day reservations always use EServiceType.DayRental; the remaining fields come
                // from the parameter list and the two Unix timestamps.
                var createDaysReservationModel = new CreateDaysReservationModel()
                {
                    SourceChannel = GetSourceChannel(),
                    ServiceType = EServiceType.DayRental
                };

                // Each parameter is matched by Name and unmatched names are ignored; a repeated
                // name overwrites the earlier value. OBJECT_LENGTH swaps commas for dots, so "7,5"
                // is sent as "7.5". NR_OF_PERSONS and FREEFORM_INT go through int.Parse, which
                // throws FormatException on text such as "2.5". A null list throws
                // NullReferenceException. Neither exception is caught here.
                foreach (var parameter in parameters)
                {
                    if (parameter.Name == EParameterName.NR_OF_PERSONS)
                        createDaysReservationModel.NumberOfPeople = int.Parse(parameter.Value);
                    else if (parameter.Name == EParameterName.OBJECT_LENGTH)
                        createDaysReservationModel.ObjectLength = parameter.Value.Replace(",", ".");
                    else if (parameter.Name == EParameterName.OBJECT_LICENSEPLATE)
                        createDaysReservationModel.ObjectId = parameter.Value;
                    else if (parameter.Name == EParameterName.OBJECT_NAME)
                        createDaysReservationModel.ObjectName = parameter.Value;
                    else if (parameter.Name == EParameterName.FREEFORM_INT)
                        createDaysReservationModel.FreeFormQuestionValue = int.Parse(parameter.Value);
                }

                // Start and end are passed as given; no ordering between them is checked here.
                createDaysReservationModel.StartDateUnix = startUnix;
                createDaysReservationModel.EndDateUnix = endUnix;

                // locationId travels as a separate argument, not inside the request model.
                var response = await _reservationRepository.ReserveDaysAsync(createDaysReservationModel, locationId);

                return response?.Response;
            }
            catch (ApiException e)
            {
                CheckApiError(e);

            }

            return null;
        }

        /// <summary>
        /// Unlike the list queries above, this method and the end-day query return null rather than
        /// an empty collection, either on a null response or after a handled API error. Callers
        /// must check for null.
        /// </summary>
        public async Task<IEnumerable<TimeSlot>> GetNotAvailableStartDaysAsync(string locationId, EServiceType serviceType)
        {
            try
            {
                var response = await _reservationRepository.GetNotAvailableStartDaysAsync(locationId, serviceType);

                return response?.Response;
            }
            catch (ApiException e)
            {
                CheckApiError(e);

            }

            return null;
        }

        public async Task<IEnumerable<TimeSlot>> GetNotAvailableEndDaysAsync(string locationId, EServiceType serviceType, long startUnix)
        {
            try
            {
                // Same as the start-day query, with startUnix passed through to the repository.
                var response = await _reservationRepository.GetNotAvailableEndDaysAsync(locationId, serviceType, startUnix);

                return response?.Response;
            }
            catch (ApiException e)
            {
                CheckApiError(e);

            }

            return null;
        }
    }
}
