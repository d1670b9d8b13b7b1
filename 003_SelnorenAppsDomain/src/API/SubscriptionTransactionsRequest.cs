/*
 * Holds the query for a subscription's transactions; besides the ids and label, start, count and
 * active are nullable, so each can be left unset instead of defaulting to 0 or false.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class SubscriptionTransactionsRequest
    {
        [JsonProperty("subscriptionId")]
        public string SubscriptionId { get; set; }
        
        [JsonProperty("label")]
        public string Label { get; set; }
        
        [JsonProperty("start")]
        public int? Start { get; set; }
        
        [JsonProperty("count")]
        public int? Count { get; set; }
        
        [JsonProperty("active")]
        public bool? Active { get; set; }
        
        [JsonProperty("transactionId")]
        public string TransactionId { get; set; }
    }
}
