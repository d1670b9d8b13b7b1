/*
 * Pairs a text identifier with its text, both read from JSON as strings.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class PlatformTextObject
    {
        [JsonProperty("identifier")]
        public string Identifier { get; set; }
        
        [JsonProperty("text")]
        public string Text { get; set; }
    }
}
