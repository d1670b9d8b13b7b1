// Stand-in for the Android device (the host's part): the ongoing "running sessions" notification. As 006's
// StickyNotificationService, one notification (id 9999) is kept and a repeated message is ignored; here it is
// printed, with the badge count.
using Selnoren.Core.Services.Interfaces;

namespace Selnoren.Host.Services
{
    public class StickyNotificationService : IStickyNotificationService
    {
        private static string _message = null;

        /// <summary>The notification shown now (title and message), or null when none is.</summary>
        public static string Current { get; private set; }

        public void Show(string title, string message, int badgeCount)
        {
            if (_message == message)
            {
                return;
            }
            _message = message;

            Current = $"{title}: {message}";
            HostDevice.WriteLine($"[notification] {HostDevice.OneLine(Current)} (badge {badgeCount})");
        }

        public void ClearAll()
        {
            Current = null;
            HostDevice.WriteLine("[notification] cleared");
        }
    }
}
