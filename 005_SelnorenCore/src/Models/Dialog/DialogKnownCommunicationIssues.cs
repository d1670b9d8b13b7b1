/*
 * Dialog model that holds only a settable message string.
 */
namespace Selnoren.Core.Models.Dialog
{
    public class DialogKnownCommunicationIssues
    {
        public string Message { get; set; }
    }
}
