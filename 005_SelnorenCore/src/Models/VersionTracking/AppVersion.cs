/*
 * Maps a JSON response with a "results" array onto AppVersion, and each entry keeps only trackId,
 * version and bundleId. By default Newtonsoft.Json skips any other fields in the response.
 */
using Newtonsoft.Json;

namespace Selnoren.Core.Models.VersionTracking
{
    public partial class AppVersion
    {
        [JsonProperty("results")]
        public Result[] Results { get; set; }
    }

    public partial class Result
    {
        [JsonProperty("trackId")]
        public long TrackId { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("bundleId")]
        public string BundleId { get; set; }
    }
}
