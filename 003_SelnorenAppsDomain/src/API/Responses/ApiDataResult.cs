/*
 * Adds a typed payload, read from the data key, to the base result fields.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API.Responses
{
    public class ApiDataResult<T> : ApiBaseResult
    {
        [JsonProperty("data")]
        public T Response { get; set; }
    }
}
