using System;

using Selnoren.Apps.Domain.Extensions;

using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    /// <summary>
    /// One message of a chat. SubscriptionName is set only on messages the user sent. Timestamp
    /// is in milliseconds.
    /// </summary>
    public class ApiMessageObject
    {
        [JsonProperty("timestamp")]
        public long Timestamp { get; set; }

        [JsonIgnore]
        public DateTime TimeStampDateTime => DateTimeExtensions.UnixToDateTime(Timestamp / 1000);

        [JsonProperty("sender")]
        public string Sender { get; set; }

        [JsonProperty("subscriptionName")]
        public string SubscriptionName { get; set; }

        [JsonProperty("contentMessage")]
        public string ContentMessage { get; set; }
    }
}
