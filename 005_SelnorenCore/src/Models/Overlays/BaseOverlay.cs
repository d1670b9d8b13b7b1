/*
 * Abstract base that gives every overlay a message, a button text and a command.
 */
using MvvmCross.Commands;

namespace Selnoren.Core.Models.Overlays
{
    public abstract class BaseOverlay : BaseModel
    {
        public string Message { get; set; }
        public string ButtonText { get; set; }
        public IMvxCommand Command { get; set; }
    }
}
