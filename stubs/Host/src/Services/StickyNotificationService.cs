// Stand-in for the Android device (the host's part): the ongoing "running sessions" notification. As 006's
// StickyNotificationService, one notification (id 9999) is kept and a repeated message is ignored; here it is
// printed, with the badge count.
using Selnoren.Core.Services.Interfaces;

namespace Selnoren.Host.Services
{
    public class StickyNotificationService : IStickyNotificationService
    {
        private static string _message = null;

        public void Show(string title, string message, int badgeCount)
        {
            if (_message == message)
            {
                return;
            }
            _message = message;

            HostDevice.WriteLine($"[notification] {HostDevice.OneLine($"{title}: {message}")} (badge {badgeCount})");
        }

        public void ClearAll()
        {
            _message = null;
            HostDevice.WriteLine("[notification] cleared");
        }
    }
}
