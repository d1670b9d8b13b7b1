/*
 * Shows the login screen: it binds the layout's widgets to a login view model and chooses which
 * container hosts the fragment. OnViewCreated links labels one way to view-model text, links the
 * input fields and the remember-me box to editable properties, routes clicks to commands, then
 * applies the set. PresentationAttribute reads the incoming view model's login type: portal logins
 * go into the back container, all others into the plain one. OnResume matches this by showing the
 * toolbar's up button only for portal logins.
 */
using Android.OS;
using Android.Views;
using Google.Android.Material.TextField;
using Selnoren.Core.Enums;
using Selnoren.Core.ViewModels.Login;
using Selnoren.Droid.Shared.Converters;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace Selnoren.Droid.Shared.Views.Fragments.Login
{
    public class LoginFragment : BaseFragment<LoginViewModel>, IMvxOverridePresentationAttribute
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_login;

        public override void OnResume()
        {
            base.OnResume();

            // With no toolbar the null-conditional call does nothing.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(ViewModel.LoginType == LoginType.Portal);
        }

        public override void OnViewCreated(View? view, Bundle? savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var bindings = this.CreateBindingSet<LoginFragment, LoginViewModel>();
            bindings.Bind(view.FindViewById<Android.Widget.TextView>(Resource.Id.tvEmail)).For(x => x.Text).To(vm => vm.UserNameLabel).OneWay();
            // No mode is given here, unlike the labels, so the binding set's default mode carries
            // edits back to UserName.
            bindings.Bind(view.FindViewById<TextInputEditText>(Resource.Id.tietEmail)).For(x => x.Text).To(vm => vm.UserName);
            // The converter turns the IsUserNameLogin flag into an Android input type, so the
            // keyboard follows the login mode.
            bindings.Bind(view.FindViewById<TextInputEditText>(Resource.Id.tietEmail)).For(x => x.InputType).To(vm => vm.IsUserNameLogin).WithConversion<IsUserNameLoginToInputTypeConverter>();

            bindings.Bind(view.FindViewById<Android.Widget.TextView>(Resource.Id.tvPassword)).For(x => x.Text).To(vm => vm.PasswordLabel).OneWay();
            bindings.Bind(view.FindViewById<TextInputEditText>(Resource.Id.tietPassword)).For(x => x.Text).To(vm => vm.Password);

            var cbRememberMe = view.FindViewById<Android.Widget.CheckBox>(Resource.Id.cbRememberMe);
            bindings.Bind(cbRememberMe).For(x => x.Text).To(vm => vm.RememberMeLabel).OneWay();
            // TwoWay makes ticking the box write RememberUser, and changes from the view model
            // update the box.
            bindings.Bind(cbRememberMe).For(x => x.Checked).To(vm => vm.RememberUser).TwoWay();

            var forgotPassword = view.FindViewById<Android.Widget.TextView>(Resource.Id.tvForgotpassword);
            bindings.Bind(forgotPassword).For(x => x.Text).To(vm => vm.ForgotPasswordLabel).OneWay();
            bindings.Bind(forgotPassword).For(x => x.BindClick()).To(vm => vm.ForgotPasswordCommand);

            var loginBtn = view.FindViewById<Android.Widget.Button>(Resource.Id.btnLogin);
            bindings.Bind(loginBtn).For(x => x.BindClick()).To(vm => vm.LoginCommand);
            bindings.Bind(loginBtn).For(x => x.Text).To(vm => vm.LoginLabel).OneWay();

            var registerBtn = view.FindViewById<Android.Widget.TextView>(Resource.Id.tvRegister);
            bindings.Bind(registerBtn).For(x => x.Text).To(vm => vm.RegisterNoAccountLabel).OneWay();
            bindings.Bind(registerBtn).For(x => x.BindClick()).To(vm => vm.RegisterCommand);

            // The bindings described above take effect only once Apply runs.
            bindings.Apply();
        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // The cast requires an instance request; any other request type throws
            // InvalidCastException.
            var viewModel = ((MvxViewModelInstanceRequest)request).ViewModelInstance;
            if (viewModel != null && ((LoginViewModel)viewModel).LoginType == LoginType.Portal)
            {
                return new Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes.BuildingBlockFragmentPresentationAttribute(typeof(Activities.ActivityViewModels.LoginBackContainerViewModel));
            }

            // Reached when the instance is null or its login type is not Portal.
            return new Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes.BuildingBlockFragmentPresentationAttribute(typeof(Activities.ActivityViewModels.LoginContainerViewModel));
        }
    }
}
