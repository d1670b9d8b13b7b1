using System;

using Selnoren.Apps.Domain.Extensions;

using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    /// <summary>
    /// The reservation running on a connector, with the answers given when it was made. Times
    /// arrive as Unix timestamps and are exposed as DateTime.
    /// </summary>
    public class ConnectorReservationObject
    {
        [JsonProperty("timeOfArrival")]
        public long TimeOfArrivalUnix { get; set; }
        public DateTime TimeOfArrival => DateTimeExtensions.UnixToDateTime(TimeOfArrivalUnix);

        [JsonProperty("checkoutTime")]
        public long CheckoutTimeUnix { get; set; }
        public DateTime CheckoutTime => DateTimeExtensions.UnixToDateTime(CheckoutTimeUnix);

        [JsonProperty("endDateTime")]
        public long EndDateTimeUnix { get; set; }
        public DateTime EndDateTime => DateTimeExtensions.UnixToDateTime(EndDateTimeUnix);

        /// <summary>
        /// Time until EndDateTime from now; negative once it has passed.
        /// </summary>
        [JsonIgnore]
        public TimeSpan TimeLeft => EndDateTime - DateTime.Now;

        [JsonProperty("objectLength")]
        public string ObjectLength { get; set; }

        [JsonProperty("nrOfPersons")]
        public string NrOfPersons { get; set; }

        [JsonProperty("objectName")]
        public string ObjectName { get; set; }

        [JsonProperty("objectId")]
        public string ObjectId { get; set; }

        [JsonProperty("freeFormQuestionValue")]
        public string FreeFormQuestionValue { get; set; }
    }
}
