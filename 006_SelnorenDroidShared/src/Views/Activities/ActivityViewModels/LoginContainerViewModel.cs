/*
 * Empty BaseViewModel subclass, used solely as a separate view model type.
 */
using Selnoren.Core.ViewModels;

namespace Selnoren.Droid.Shared.Views.Activities.ActivityViewModels
{
    public class LoginContainerViewModel : BaseViewModel
    {
    }
}
