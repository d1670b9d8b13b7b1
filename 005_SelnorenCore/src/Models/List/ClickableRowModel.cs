/*
 * Holds a row's translated label text and the command to run when the row is clicked. The
 * constructor fixes both.
 */
using MvvmCross.Commands;

namespace Selnoren.Core.Models.List
{
    public class ClickableRowModel : BaseModel
    {
        public string TranslatedKey { get; }
        public IMvxCommand ClickCommand { get; }

        public ClickableRowModel(string translatedKey, IMvxCommand clickCommand)
        {
            ClickCommand = clickCommand;
            TranslatedKey = translatedKey;
        }
    }
}
