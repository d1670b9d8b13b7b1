/*
 * Holds the JSON body with a subscription review answer as a string under the key answer.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API.Requests
{
    public class PutSubscriptionReviewRequest
    {
        [JsonProperty("answer")]
        public string Answer { get; set; }
    }
}
