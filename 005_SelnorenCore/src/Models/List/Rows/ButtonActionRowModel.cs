/*
 * A button row with a title and click command. Both can be replaced after construction, but
 * without change notifications.
 */
using MvvmCross.Commands;

namespace Selnoren.Core.Models.List.Rows
{
    public class ButtonActionRowModel : BaseModel
    {
        public string Title { get; set; }
        public IMvxCommand ClickCommand { get; set; }

        public ButtonActionRowModel(string title, IMvxCommand clickCommand)
        {
            Title = title;
            ClickCommand = clickCommand;
        }
    }
}
