/*
 * Holds one notification setting row: its title, checked and locked state, and the command it
 * runs.
 */
using MvvmCross.Commands;

namespace Selnoren.Core.Models.Settings
{
    public class NotificationModel : BaseModel
    {
        public string Title { get; set; }
        public bool NotificationChecked { get; set; }
        public bool Locked { get; set; }
        public IMvxCommand Command { get; set; }
    }
}
