/*
 * Immutable header row for a settings list, holding a title, a click command and a flag for
 * whether editing is shown, all fixed at construction.
 */
using Selnoren.Core.Models.List.Rows.Interfaces;
using MvvmCross.Commands;

namespace Selnoren.Core.Models.List.Rows
{
    public class SettingsEditHeaderRowModel : BaseModel
    {
        public string Title { get; }

        public bool EditVisible { get; }

        public IMvxCommand ClickCommand { get; }

        public SettingsEditHeaderRowModel(string title, IMvxCommand clickCommand, bool editVisible)
        {
            Title = title;
            ClickCommand = clickCommand;
            EditVisible = editVisible;
        }
    }
}
