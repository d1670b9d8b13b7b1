using Selnoren.Apps.Domain.API;
using Selnoren.Core.Models.List.Rows;

namespace Selnoren.Core.ViewModels.Main.StartStop.Parameters
{
    /// <summary>
    /// Parameter for Navigation to ServiceReservationViewModel to create a new Reservation
    /// </summary>
    public class ServiceReservationParameter
    {
        /// <summary>
        /// The chosen period time and day together define the slot to reserve at this location and
        /// service type.
        /// </summary>
        public SplitLocation Location { get; set; }
        
        public ServiceTypesObject ServiceTypeObject { get; set; }

        public ReservationPeriodTimeModel ReservationTime { get; set; }
        
        public ReservationPeriodDayModel ReservationDay { get; set; }
    }
}
