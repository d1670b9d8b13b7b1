/*
 * Builds the delete-account screen from a description text and a delete button. Their text is
 * bound one way to the view model's DescriptionLabel and ConfirmLabel, and the button's click is
 * bound to ConfirmCommand. The toolbar up arrow is enabled on each resume.
 */
using Android.Views;
using Android.OS;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Settings;
using Selnoren.Droid.Shared.Adapters.Definition;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using AndroidX.RecyclerView.Widget;
using Android.Widget;
using AndroidX.Core.Content;
using Selnoren.Core.Services;
using Java.Util.Functions;
using MvvmCross.Platforms.Android.Binding;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Settings;

[BuildingBlockFragmentPresentation(typeof(MainViewModel),
    AddToBackStack = true)]
public class DeleteAccountFragment : BaseFragment<DeleteAccountViewModel>
{
    protected override int FragmentLayoutId => Resource.Layout.fragment_deleteaccount;

    public override void OnResume()
    {
        base.OnResume();
        // This step is skipped when no toolbar is present.
        ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
    }

    public override void OnViewCreated(View view, Bundle? savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        var set = CreateBindingSet();
        set.Bind(view.FindViewById<TextView>(Resource.Id.tvDescription))
            .For(x => x.Text)
            .To(vm => vm.DescriptionLabel)
            .OneWay();

        // The variable is declared ahead so the button found in the next binding can be reused for
        // the click binding without a second lookup.
        TextView? confirm;

        set.Bind(confirm = view.FindViewById<TextView>(Resource.Id.btnDelete))
            .For(x => x.Text)
            .To(vm => vm.ConfirmLabel)
            .OneWay();
        
        // BindClick makes the button's click a bindable target, so a tap runs ConfirmCommand.
        set.Bind(confirm)
            .For(x => x.BindClick())
            .To(vm => vm.ConfirmCommand)
            .OneWay();
            
        // Both bindings on the button register only when Apply runs.
        set.Apply();
    }
}
