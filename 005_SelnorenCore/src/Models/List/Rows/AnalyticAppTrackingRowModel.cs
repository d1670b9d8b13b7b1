/*
 * A row with a title and a click command, both fixed by the constructor and read-only afterwards.
 */
namespace Selnoren.Core.Models.List.Rows
{
    using MvvmCross.Commands;

    public class AnalyticAppTrackingRowModel : BaseModel
    {
        public string Title { get; }
        public IMvxCommand ClickCommand { get; }

        public AnalyticAppTrackingRowModel(string title, IMvxCommand clickCommand)
        {
            Title = title;
            ClickCommand = clickCommand;
        }
    }
}
