using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    /// <summary>
    /// Maps an image with its thumbnail, the ID of its full-size graphic and its place in the sort
    /// order.
    /// </summary>
    public class ThumbnailObject
    {
        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("thumbnail")]
        public string Thumbnail { get; set; }

        [JsonProperty("fullSizeGraphicId")]
        public long FullSizeGraphicId { get; set; }

        [JsonProperty("order")]
        public int Order { get; set; }
    }
}
