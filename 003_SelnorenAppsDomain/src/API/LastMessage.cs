/*
 * Maps the latest message entry from JSON: id, sender, subscription name and content, with
 * Timestamp held as a long and RetrieveTs as an int.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class LastMessage
    {
        [JsonProperty("messageId")]
        public int MessageId { get; set; }
        
        [JsonProperty("timestamp")]
        public long Timestamp { get; set; }
        
        [JsonProperty("sender")]
        public string Sender { get; set; }
        
        [JsonProperty("subscriptionName")]
        public string SubscriptionName { get; set; }
        
        [JsonProperty("contentMessage")]
        public string ContentMessage { get; set; }
        
        [JsonProperty("retrieveTs")]
        public int RetrieveTs { get; set; }
    }
}
