/*
 * Holds a prepaid balance answer with the account id, currency and balance in cents directly on
 * the base result.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API.Responses
{
    public class GetPrepaidBalanceReponse : ApiBaseResult
    {
        [JsonProperty("accountId")]
        public string AccountId { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("balanceCents")]
        public int BalanceCents { get; set; }

        /// <summary>
        /// Nullable, so a missing or null balanceDateTime reads as null, not 0.
        /// </summary>
        [JsonProperty("balanceDateTime")]
        public long? BalanceUnixDateTime { get; set; }
    }
}
