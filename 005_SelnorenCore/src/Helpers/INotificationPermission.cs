using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Selnoren.Core.Helpers
{
    /// <summary>
    /// The permission to show notifications, checked and asked for at the start.
    /// </summary>
    public interface INotificationPermission
    {
        Task<PermissionStatus> CheckStatusAsync();
        Task<PermissionStatus> RequestAsync();
    }
}
