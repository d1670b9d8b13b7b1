/*
 * Carries the feedback type, the session id, and whether feedback was opened from the history
 * screen.
 */
using Selnoren.Apps.Domain.API;

namespace Selnoren.Core.ViewModels.Main.StartStop.Parameters
{
    public class FeedBackParameters
    {
        public FeedbackType FeedbackType { get; set; }

        public string SessionId { get; set; }

        public bool FromHistoryView { get; set; }
    }

}
