/*
 * Holds a settings check-box row's title, checked state and a command that receives the row
 * itself. Enabled is not set by the constructor and starts false, and none of the properties raise
 * change notifications.
 */
using MvvmCross.Commands;

namespace Selnoren.Core.Models.Settings
{
    public class CheckBoxRowModel : BaseModel
    {
        public CheckBoxRowModel(string title, bool isChecked, IMvxCommand<CheckBoxRowModel> command)
        {
            Title = title;
            Checked = isChecked;
            Command = command;
        }

        public string Title { get; set; }
        public bool Checked { get; set; }
        public bool Enabled { get; set; }
        public IMvxCommand<CheckBoxRowModel> Command { get; set;}
    } 
}
