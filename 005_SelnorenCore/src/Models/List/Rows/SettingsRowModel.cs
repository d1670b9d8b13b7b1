/*
 * Immutable settings row that pairs a title with the command to run on click, both set once in the
 * constructor.
 */
using Selnoren.Core.Models.List.Rows.Interfaces;
using MvvmCross.Commands;

namespace Selnoren.Core.Models.List.Rows
{
    public class SettingsRowModel : BaseModel
    {
        public string Title { get; }

        public IMvxCommand ClickCommand { get; }

        public SettingsRowModel(string title, IMvxCommand clickCommand)
        {
            Title = title;
            ClickCommand = clickCommand;
        }
    }
}
