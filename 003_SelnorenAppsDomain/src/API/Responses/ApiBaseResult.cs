/*
 * Base of the API result types, with error code, description and detail, token expiry and server
 * time; ApiDataResult, CostsResult and the prepaid balance and login responses derive from it.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API.Responses
{
    public class ApiBaseResult : IApiBaseResult
    {
        [JsonProperty("errorCode")]
        public int ErrorCode { get; set; }

        [JsonProperty("errorDescription")]
        public string ErrorDescription { get; set; }

        [JsonProperty("errorDetailMessage")]
        public string ErrorDetailMessage { get; set; }

        [JsonProperty("token_expire_ts")]
        public long TokenExpireTimeStamp { get; set; }

        [JsonProperty("serverTime")]
        public long ServerUnixTime { get; set; }
    }
}
