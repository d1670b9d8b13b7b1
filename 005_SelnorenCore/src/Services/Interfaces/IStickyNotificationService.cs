/*
 * Declares showing a notification with a title, message and badge count, and clearing all of them.
 */
namespace Selnoren.Core.Services.Interfaces
{
    public interface IStickyNotificationService
    {
        void Show(string title, string message, int badgeCount);
        void ClearAll();
    }
}
