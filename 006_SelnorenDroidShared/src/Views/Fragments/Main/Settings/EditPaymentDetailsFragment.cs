/*
 * Builds the edit-payment-details screen by binding its labels, IBAN and BIC inputs, auto-collect
 * checkbox and save button to the view model. Every binding is declared on one binding set in
 * OnViewCreated and only takes effect when Apply runs at the end. Validation state on the IBAN and
 * BIC fields drives the error text and its visibility.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Settings;
using Selnoren.Droid.Shared.Converters;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Settings
{
	/// <summary>
	/// Shown inside the MainViewModel host and added to the back stack, so Back returns to the
	/// previous screen.
	/// </summary>
	[BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
	public class EditPaymentDetailsFragment : BaseFragment<EditPaymentDetailsViewModel>
	{
		protected override int FragmentLayoutId => Resource.Layout.fragment_editpaymentdetails;

		public override void OnResume()
		{
			base.OnResume();
			// Runs on every resume so the up arrow is shown again after returning. The null check
			// skips this when no toolbar is present.
			ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
		}

		public override void OnViewCreated(View view, Bundle? savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			var bindingSet = CreateBindingSet();
			bindingSet
				.Bind(view.FindViewById<TextView>(Resource.Id.tvDescription))
				.For(x => x.Text)
				.To(vm => vm.DescriptionLabel)
				.OneWay();
			bindingSet
				.Bind(view.FindViewById<TextView>(Resource.Id.tvIban))
				.For(x => x.Text)
				.To(vm => vm.IBANLabel)
				.OneWay();
			var tilIban = view.FindViewById<TextInputLayout>(Resource.Id.tilIban)!;
			bindingSet
				.Bind(tilIban)
				.For(x => x.Error)
				.To(vm => vm.IBAN.Errors)
				.WithConversion<ValidatableErrorTextConverter>()
				.OneWay();
			// Inverted so the error area is enabled only while the field is invalid. For example,
			// IsValid false gives ErrorEnabled true.
			bindingSet
				.Bind(tilIban)
				.For(x => x.ErrorEnabled)
				.To(vm => vm.IBAN.IsValid)
				.WithConversion<InvertBoolConverter>()
				.OneWay();
			// No OneWay here, so typed text can flow back into IBAN.Value and trigger its
			// validation.
			bindingSet
				.Bind(view.FindViewById<TextInputEditText>(Resource.Id.tietIban))
				.For(x => x.Text)
				.To(vm => vm.IBAN.Value);
			bindingSet
				.Bind(view.FindViewById<TextView>(Resource.Id.tvBic))
				.For(x => x.Text)
				.To(vm => vm.BicLabel)
				.OneWay();
			var tilBic = view.FindViewById<TextInputLayout>(Resource.Id.tilBic);
			bindingSet
				.Bind(tilBic)
				.For(x => x.Error)
				.To(vm => vm.BIC.Errors)
				.WithConversion<ValidatableErrorTextConverter>()
				.OneWay();
			bindingSet
				.Bind(tilBic)
				.For(x => x.ErrorEnabled)
				.To(vm => vm.BIC.IsValid)
				.WithConversion<InvertBoolConverter>()
				.OneWay();
			bindingSet
				.Bind(view.FindViewById<TextInputEditText>(Resource.Id.tietBic))
				.For(x => x.Text)
				.To(vm => vm.BIC.Value);

			var cbAgreeAutoCollect = view.FindViewById<CheckBox>(Resource.Id.cbAgreeAutoCollect);
			bindingSet
				.Bind(cbAgreeAutoCollect)
				.For(x => x.Text)
				.To(vm => vm.AgreeAutoCollectLabel)
				.OneWay();
            // Kept without OneWay so ticking the box updates AgreeAutoCollect.
            bindingSet
				.Bind(cbAgreeAutoCollect)
				.For(x => x.Checked)
				.To(vm => vm.AgreeAutoCollect);

			var btnSave = view.FindViewById<TextView>(Resource.Id.btnSave);
			bindingSet
			   .Bind(btnSave)
			   .For(x => x.Text)
			   .To(vm => vm.SaveLabel)
			   .OneWay();
			// Tapping the button runs SaveCommand.
			bindingSet
			   .Bind(btnSave)
			   .For(x => x.BindClick())
			   .To(vm => vm.SaveCommand)
			   .OneWay();
			// None of the bindings declared above are active until this call.
			bindingSet.Apply();
		}
	}
}
