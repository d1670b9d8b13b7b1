/*
 * Holds the JSON body for the SMS registration calls, with the sublabel, mobile number, validation
 * code and source channel.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Selnoren.Apps.Domain.API.Requests
{
    public class SmsValidationRequest
    {
        [JsonProperty("sublabel")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ESublabelConstants? SubLabel { get; set; }

        /// <summary>
        /// A single string here, though CreateAccountRequest sends mobile as an array.
        /// </summary>
        [JsonProperty("mobile")]
        public string MobileNumber { get; set; }

        [JsonProperty("validationCode")]
        public string ValidationCode { get; set; }

        [JsonProperty("sourceChannel")]
        public string SourceChannel { get; set; }
    }
}
