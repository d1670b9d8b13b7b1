/*
 * Bundles a chat object with its service type, session id and feedback flag, as plain settable
 * properties with no logic.
 */
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Models;

namespace Selnoren.Core.ViewModels.Main.Settings.Parameter
{
    public class ChatParameter
    {
        public ChatObject Chat { set; get; } 
        public string ServiceType { set; get; }
        public string SessionId { set; get; }

        public bool IsFeedback { set; get; }
    }
}
