/*
 * Holds a maintenance notice with a show flag, a title and a message; it has no error fields of
 * its own.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API.Responses
{
    public class MaintenanceResponse
    {
        [JsonProperty("show")]
        public bool Show { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
