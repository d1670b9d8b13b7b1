/*
 * Xamarin.Essentials permission type for notifications: it declares just one runtime permission,
 * POST_NOTIFICATIONS, so the base class's check and request methods deal with that Android
 * permission alone.
 */
using Xamarin.Essentials;
using System.Collections.Generic;
using Selnoren.Core.Helpers;
using static Android.Manifest;

namespace Selnoren.Droid.Shared.Helpers
{
    public class NotificationPermission : Xamarin.Essentials.Permissions.BasePlatformPermission, INotificationPermission
    {
        public override (string androidPermission, bool isRuntime)[] RequiredPermissions
        {
            get
            {
                List<(string androidPermission, bool isRuntime)> permissions = new List<(string androidPermission, bool isRuntime)>();

                permissions.Add((Permission.PostNotifications, true));

                return permissions.ToArray();
            }
        }
    }
}
