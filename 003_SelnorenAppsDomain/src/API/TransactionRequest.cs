/*
 * Requests transactions by start and count plus a time window given as Unix values under the keys
 * startTs and endTs; all four default to 0.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class TransactionRequest
    {
        [JsonProperty("start")]
        public int Start { get; set; }
        
        [JsonProperty("count")]
        public int Count { get; set; }
        
        [JsonProperty("startTs")]
        public long UnixStart { get; set; }
        
        [JsonProperty("endTs")]
        public long UnixEnd { get; set; }
    }
}
