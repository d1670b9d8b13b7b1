/*
 * Holds a dropdown's items, the selected index and a command that receives the dropdown itself, so
 * the handler can read DropDownIndex.
 */
using System.Collections.Generic;
using MvvmCross.Commands;

namespace Selnoren.Core.Models.UI
{
    public class Dropdown
    {
        public IEnumerable<object> DropDownItems { get; set; }
        public int DropDownIndex { get; set; }
        public IMvxCommand<Dropdown> DropDownCommand { get; set; }
    }
}
