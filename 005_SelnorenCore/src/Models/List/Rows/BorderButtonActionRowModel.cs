/*
 * A button row whose title and command are fixed by the constructor and cannot be reassigned
 * later.
 */
using MvvmCross.Commands;

namespace Selnoren.Core.Models.List.Rows
{
    using Selnoren.Core.Extensions;

    public class BorderButtonActionRowModel : BaseModel
    {
        public string Title { get; }
        public IMvxCommand Command { get; }

        public BorderButtonActionRowModel(string title, IMvxCommand command)
        {
            Title = title;
            Command = command;
        }
    }
}
