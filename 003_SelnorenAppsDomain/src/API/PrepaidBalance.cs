/*
 * Maps a prepaid account balance from JSON in whole cents with its currency; the balance timestamp
 * is a nullable Unix value, so a missing time stays null.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class PrepaidBalance
    {
        [JsonProperty("accountId")]
        public string AccountId { get; set; }
        
        [JsonProperty("currency")]
        public string Currency { get; set; }
        
        [JsonProperty("balanceCents")]
        public int BalanceCents { get; set; }
        
        [JsonProperty("balanceDateTime")]
        public long? BalanceUnixDateTime { get; set; }
    }
}
