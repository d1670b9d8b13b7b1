/*
 * Carries the title, body, action and chat id of a push notification as plain strings.
 */
using System;

namespace Selnoren.Core.Models.Notifications
{
    public class PushNotificationModel
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public string Action { get; set; }
        public string ChatId { get; set; }
    }
}
