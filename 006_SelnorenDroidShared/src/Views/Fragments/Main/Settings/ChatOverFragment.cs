/*
 * Shows the chat overview settings as a vertical list. After the base view setup, a
 * ChatOverviewAdapter built on the fragment's binding context takes its sections from the view
 * model, and item taps run OpenChatCommand.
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

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Settings;
    
[BuildingBlockFragmentPresentation(typeof(MainViewModel),
        AddToBackStack = true)]
public class ChatOverFragment : BaseFragment<ChatOverViewModel>
{
    protected override int FragmentLayoutId => Resource.Layout.fragment_chatoverview;
    
    public override void OnResume()
    {
        base.OnResume();
        // The up arrow is shown only when a toolbar exists, and it is set again on every resume.
        ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
    }
    
    public override void OnViewCreated(View view, Bundle? savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.MvxRecycler);
        // The list is vertical and not reversed, so sections run top to bottom.
        recyclerView.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));
        var recyclerViewAdapter = new ChatOverviewAdapter(BindingContext);

        recyclerView.Adapter = recyclerViewAdapter;

        var set = CreateBindingSet();
        set.Bind(recyclerViewAdapter).For(x => x.Sections).To(vm => vm.Sections);
        set.Bind(recyclerView).For(x => x.ItemClick).To(vm => vm.OpenChatCommand);
        // None of the bindings above take effect until Apply runs.
        set.Apply();
    }
}
