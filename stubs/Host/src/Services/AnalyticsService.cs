// Stand-in for the Android device (the host's part): analytics. 006's AnalyticsService switches Firebase collection on
// or off and builds, but never sends, an event bundle; here the switch is printed and an event is dropped.
using System.Collections.Generic;
using Selnoren.Core.Services.Interfaces;

namespace Selnoren.Host.Services
{
    public class AnalyticsService : IAnalyticsService
    {
        public void SetEnabled(bool value)
        {
            HostDevice.WriteLine($"[analytics] collection {(value ? "on" : "off")}");
        }

        public void LogEvent(string eventId)
        {
            LogEvent(eventId, null);
        }

        public void LogEvent(string eventId, string paramName, string value)
        {
            LogEvent(eventId, new Dictionary<string, string>()
                {
                    { paramName, value }
                });
        }

        public void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
        }
    }
}
