/*
 * Empty MvvmCross presentation hint, told apart from other hints only by its type.
 */
using MvvmCross.ViewModels;

namespace Selnoren.Core.PresentationHints
{
    public class CloseStackPresentationHint : MvxPresentationHint
    {
        public CloseStackPresentationHint() : base((MvxBundle)null)
        {
        }
    }
}
