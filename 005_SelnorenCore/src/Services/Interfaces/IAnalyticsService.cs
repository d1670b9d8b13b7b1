using System.Collections.Generic;

namespace Selnoren.Core.Services.Interfaces
{
    /// <summary>
    /// Usage analytics; collection is off until the user agrees.
    /// </summary>
    public interface IAnalyticsService
    {
        void SetEnabled(bool value);
        void LogEvent(string eventId);
        void LogEvent(string eventId, string paramName, string value);
        void LogEvent(string eventId, IDictionary<string, string> parameters);
    }
}
