/*
 * Holds one language's short and long prompt for a question, with the language code read from the
 * JSON key language.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class QuestionComponent
    {
        [JsonProperty("language")]
        public string LanguageCode { get; set; }
        
        [JsonProperty("shortPrompt")]
        public string ShortPrompt { get; set; }
        
        [JsonProperty("longPrompt")]
        public string LongPrompt { get; set; }
    }
}
