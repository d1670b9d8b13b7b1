/*
 * Maps one reservable slot as Unix start and end values.
 */
using System;

using Selnoren.Apps.Domain.Extensions;

using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class TimeSlot
    {
        [JsonProperty("reservationStart")]
        public long ReservationStartUnix { get; set; }

        [JsonProperty("reservationEnd")]
        public long ReservationEndUnix { get; set; }


        /// <summary>
        /// Both DateTime views are worked out on each read through UnixToDateTime and are written
        /// out on serialization.
        /// </summary>
        public DateTime ReservationStart => DateTimeExtensions.UnixToDateTime(ReservationStartUnix);
        public DateTime ReservationEnd => DateTimeExtensions.UnixToDateTime(ReservationEndUnix);
    }
}
