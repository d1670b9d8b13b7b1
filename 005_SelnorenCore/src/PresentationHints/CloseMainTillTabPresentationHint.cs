/*
 * Empty MvvmCross presentation hint; the presenter handling it decides the effect.
 */
using MvvmCross.ViewModels;

namespace Selnoren.Core.PresentationHints
{
    public class CloseMainTillTabPresentationHint : MvxPresentationHint
    {
        public CloseMainTillTabPresentationHint() : base((MvxBundle)null)
        {
        }
    }
}
