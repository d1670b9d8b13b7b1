/*
 * Feedback screen shown inside the main view model's host and added to the back stack. Each time
 * it resumes, it turns on the toolbar's up arrow. Once the view exists, it binds the message field
 * to Message without a fixed mode. The label and button text are bound one way from the view
 * model, and the send button's click is bound to SaveCommand.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.FeedBack;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Feedback
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class FeedBackFragment : BaseFragment<FeedBackViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_feedback;

        public override void OnResume()
        {
            base.OnResume();

            // Null-conditional, so nothing happens when no activity toolbar is available.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var txtMessage = view.FindViewById<EditText>(Resource.Id.txt_message);
            var lblMessage = view.FindViewById<TextView>(Resource.Id.lbl_message);
            var btnSend = view.FindViewById<Button>(Resource.Id.btn_send);

            var set = CreateBindingSet();
            set.Bind(txtMessage).For(x => x.Text).To(vm => vm.Message);
            set.Bind(lblMessage).For(x => x.Text).To(vm => vm.MessageLabel).OneWay();
            set.Bind(btnSend).For(x => x.BindClick()).To(vm => vm.SaveCommand).OneWay();
            set.Bind(btnSend).For(x => x.Text).To(vm => vm.SendLabel).OneWay();
            set.Apply();
        }
    }
}
