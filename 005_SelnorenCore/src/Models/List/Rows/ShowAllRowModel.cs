/*
 * List row with a fixed label and a click command. Unlike the label, the command can be replaced
 * after construction.
 */
using Selnoren.Core.Models.List.Rows.Interfaces;
using MvvmCross.Commands;

namespace Selnoren.Core.Models.List.Rows
{
    public class ShowAllRowModel : BaseModel
    {
        #region Properties

        public string Label { get; }

        public IMvxCommand ClickCommand { get; set; }

        #endregion

        public ShowAllRowModel(string label, IMvxCommand clickCommand)
        {
            Label = label;
            ClickCommand = clickCommand;
        }
    }
}
