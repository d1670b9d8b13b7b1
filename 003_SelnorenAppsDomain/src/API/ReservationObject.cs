/*
 * Maps one reservation record from JSON, keeping each timestamp as a raw Unix number and the state
 * and service type as raw strings. Read-only properties turn these into DateTime values and enums
 * each time they are read, using DateTimeExtensions.UnixToDateTime and Enum.TryParse. Values that
 * cannot be parsed fall back to fixed enum members. The converted values are never stored, so
 * changing a raw property changes its view at once. PricingInformation reuses the
 * ComponentPriceObject type that Tariff also uses.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;
using Selnoren.Apps.Domain.Extensions;

using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class ReservationObject
    {
        [JsonProperty("reservationId")]
        public long ReservationId { get; set; }

        [JsonProperty("start")]
        public long StartDateUnix { get; set; }
        /// <summary>
        /// This has no [JsonIgnore], so Newtonsoft writes it out as "StartDate" when the object is
        /// serialized. It has no setter, so it is never read back in.
        /// </summary>
        public DateTime StartDate => DateTimeExtensions.UnixToDateTime(StartDateUnix);

        [JsonProperty("end")]
        public long EndDateUnix { get; set; }
        public DateTime EndDate => DateTimeExtensions.UnixToDateTime(EndDateUnix);

        [JsonProperty("timeOfArrival")]
        public long TimeOfArrivalUnix { get; set; }

        public DateTime TimeOfArrival => DateTimeExtensions.UnixToDateTime(TimeOfArrivalUnix);

        [JsonProperty("checkoutTime")]
        public long CheckoutTimeUnix { get; set; }
        public DateTime CheckoutTime => DateTimeExtensions.UnixToDateTime(CheckoutTimeUnix);

        [JsonProperty("locationName")]
        public string LocationName { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonIgnore]
        public EReservationState StateEnum => Enum.TryParse(State, out EReservationState reservationState) ? reservationState : EReservationState.NOTSUPPORTED;


        [JsonProperty("stateDescription")]
        public string StateDescription { get; set; }

        [JsonProperty("serviceType")]
        [Description("Original EServiceType from API")]
        public string ServiceType { get; set; }

        [JsonIgnore]
        public EServiceType ServiceTypeEnum => Enum.TryParse(ServiceType, out EServiceType serviceType) ? serviceType : EServiceType.OTHER;

        [JsonProperty("serviceDescription")]
        public string ServiceDescription { get; set; }

        /// <summary>
        /// The total is held as whole cents, for example 1250 for 12.50.
        /// </summary>
        [JsonProperty("totalCostsCents")]
        public int TotalCostsCents { get; set; }

        [JsonProperty("pricingInformation")]
        public IEnumerable<ComponentPriceObject> PricingInformation { get; set; }
    }
}
