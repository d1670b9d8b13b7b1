/*
 * Builds the JSON body for stopping a session. JsonIgnore keeps Connector out of the body, and
 * CreditCents is a string here, unlike the int in SessionStartRequest.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class SessionStopRequest
    {
        [JsonIgnore]
        public string Connector { get; set; }
        
        [JsonProperty("sourceChannel")]
        public string SourceChannel { get; set; }
        
        [JsonProperty("creditCents")]
        public string CreditCents { get; set; }
    }
}
