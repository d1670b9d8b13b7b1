/*
 * Displays and edits the location settings of a LocationViewModel as a fragment presented within
 * MainViewModel and added to the back stack. When the view is created it finds the labels,
 * connector-id field, result container and two buttons in the inflated layout. It then binds each
 * one to a view-model property or command in a single MvvmCross binding set. The check button
 * carries both a local click handler that dismisses the keyboard and a binding to CheckCommand.
 */
using System.Linq.Expressions;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Settings;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings.Target.Construction;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using MvvmCross.Plugin.Visibility;
using MvvmCross.Platforms.Android.Binding;
using Android.Text;
using Android.Views.InputMethods;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Settings
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class LocationFragment : BaseFragment<LocationViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_preferredlocation;

        public override void OnResume()
        {
            base.OnResume();
            // Set again on every resume so the up arrow shows whenever this fragment comes back to
            // the front; the null-conditional skips the call when there is no toolbar.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var lbltitle = view.FindViewById<TextView>(Resource.Id.lbl_title);
            var lbldescription = view.FindViewById<TextView>(Resource.Id.lbl_description);
            var txtConnectorid = view.FindViewById<EditText>(Resource.Id.txt_connectorid);
            var lbltoplvlname = view.FindViewById<TextView>(Resource.Id.lbl_toplevelname);
            var lbllocationname = view.FindViewById<TextView>(Resource.Id.lbl_locationname);
            var viewContainer = view.FindViewById(Resource.Id.cnt_preferredlocation);
            var btncheck = view.FindViewById<Button>(Resource.Id.btn_check);
            var btnsave = view.FindViewById<Button>(Resource.Id.btn_save);
            var imm = InputMethodManager.FromContext(Context);
            // Added next to the CheckCommand click binding below, so one tap both runs the command
            // and takes the keyboard and focus away from the connector-id field.
            btncheck.Click += (s, e) =>
            {
                imm.HideSoftInputFromWindow(txtConnectorid.WindowToken, 0);
                txtConnectorid.ClearFocus();
            };
            var set = this.CreateBindingSet<LocationFragment, LocationViewModel>();

            set.Bind(lbltitle).For(x => x.Text).To(vm => vm.LocationTitleLabel).OneWay();
            set.Bind(lbldescription).For(x => x.Text).To(vm => vm.DescriptionLabel).OneWay();
            // No mode is given, so the binding's default for EditText text applies, which lets
            // typed input flow back into ConnectorId.
            set.Bind(txtConnectorid).For(x => x.Text).To(vm => vm.ConnectorId);
            // The converter turns a true PreferredVisible into Visible and false into Gone, so the
            // container takes no space while hidden.
            set.Bind(viewContainer).For(x => x.Visibility).To(vm => vm.PreferredVisible).WithConversion<MvxVisibilityValueConverter>();
            set.Bind(lbltoplvlname).For(x => x.Text).To(vm => vm.TopLevelName);
            set.Bind(lbllocationname).For(x => x.Text).To(vm => vm.LocationName);
            set.Bind(btncheck).For(x => x.Text).To(vm => vm.CheckLabel).OneWay();
            set.Bind(btncheck).For(x => x.BindClick()).To(vm => vm.CheckCommand);
            set.Bind(btnsave).For(x => x.Text).To(vm => vm.SaveLabel).OneWay();
            set.Bind(btnsave).For(x => x.BindClick()).To(vm => vm.SaveCommand);
            // Lets the view model grey out the save button, for example until a check has
            // succeeded.
            set.Bind(btnsave).For(x => x.Enabled).To(vm => vm.SaveEnabled);

            // None of the bindings declared above take effect until Apply is called.
            set.Apply();
        }
    }
}
