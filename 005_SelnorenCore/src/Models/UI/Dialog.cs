/*
 * Describes a dialog: title, message, two button texts, an input placeholder, a callback taking a
 * bool and a callback taking the entered string.
 */
using System;

namespace Selnoren.Core.Models.UI
{
    public class Dialog
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string NeutralButton { get; set; }
        public string PositiveButton { get; set; }
        public string InputPlaceHolder { get; set; }
        public Action<bool> Action { get; set; }
        public Action<string> InputAction { get; set; }
    }
}
