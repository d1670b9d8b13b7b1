// Stand-in for the Android device (the host's part): the POST_NOTIFICATIONS permission, as 006's
// NotificationPermission, on the Xamarin.Essentials stand-in's platform permission (granted).
using System.Collections.Generic;
using Selnoren.Core.Helpers;
using Xamarin.Essentials;

namespace Selnoren.Host.Services
{
    public class NotificationPermission : Permissions.BasePlatformPermission, INotificationPermission
    {
        public override (string androidPermission, bool isRuntime)[] RequiredPermissions
        {
            get
            {
                var permissions = new List<(string androidPermission, bool isRuntime)>();
                permissions.Add(("android.permission.POST_NOTIFICATIONS", true));
                return permissions.ToArray();
            }
        }
    }
}
