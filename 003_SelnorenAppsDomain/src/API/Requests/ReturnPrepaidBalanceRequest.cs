/*
 * Holds the JSON body naming the account whose prepaid balance is to be returned.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API.Requests
{
    public class ReturnPrepaidBalanceRequest
    {
        [JsonProperty("accountId")]
        public string AccountId { get; set; }
    }
}
