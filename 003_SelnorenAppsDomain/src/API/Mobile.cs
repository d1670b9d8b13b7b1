/*
 * Maps a mobile number, stored under the JSON key mobile, together with its notification and
 * locked flags.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class Mobile
    {
        [JsonProperty("mobile")]
        public string Number { get; set; }
        
        [JsonProperty("notification")]
        public bool Notification { get; set; }
        
        [JsonProperty("locked")]
        public bool Locked { get; set; }
    }
}
