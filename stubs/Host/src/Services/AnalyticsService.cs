// Stand-in for the Android device (the host's part): analytics. 006's AnalyticsService switches Firebase collection on
// or off and builds, but never sends, an event bundle; here the switch is kept (Enabled) and printed, and an event is
// only normalised as 006 does.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Selnoren.Core.Services.Interfaces;

namespace Selnoren.Host.Services
{
    public class AnalyticsService : IAnalyticsService
    {
        /// <summary>The collection switch last set; collection is off until the user agrees.</summary>
        public bool Enabled { get; private set; }

        public void SetEnabled(bool value)
        {
            Enabled = value;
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
            eventId = FixEventId(eventId);
        }

        private string FixEventId(string eventId)
        {
            if (string.IsNullOrWhiteSpace(eventId))
                return "unknown";

            eventId = Regex.Replace(eventId, "[^a-zA-Z0-9_]+", "_", RegexOptions.Compiled);
            return eventId[..Math.Min(40, eventId.Length)];
        }
    }
}
