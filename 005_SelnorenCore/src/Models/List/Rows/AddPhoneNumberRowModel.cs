/*
 * A row with a click command and a label made of "+ " followed by the localized AddPhoneNumber
 * text, recomputed on every read.
 */
using Selnoren.Core.Extensions;
using MvvmCross.Commands;

namespace Selnoren.Core.Models.List.Rows
{
    public class AddPhoneNumberRowModel : BaseModel
    {
        public IMvxCommand ClickCommand { get; }

        public AddPhoneNumberRowModel(IMvxCommand clickCommand)
        {
            this.ClickCommand = clickCommand;
        }

        public string Label => "+ " + "AddPhoneNumber".Localize();
    }
}
