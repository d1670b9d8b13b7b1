using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    /// <summary>
    /// Feedback on a session: rating is 1 or -1, and the time is a Unix timestamp in seconds.
    /// </summary>
    public class FeedBack
    {
        [JsonProperty("feedbackText")]
        public string FeedbackText { get; set; }

        [JsonProperty("feedbackRating")]
        public int FeedbackRating { get; set; }

        [JsonProperty("feedbackTime")]
        public long FeedbackTime { get; set; }
    }
}
