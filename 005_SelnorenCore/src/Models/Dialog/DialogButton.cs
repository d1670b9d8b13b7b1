/*
 * Pairs a dialog button type with the callback to run for it.
 */
using System;

namespace Selnoren.Core.Models.Dialog
{
    public class DialogButton
    {
        public Action Action { get; set; }

        public DialogButtonType ButtonType { get; set; }
    }
}
