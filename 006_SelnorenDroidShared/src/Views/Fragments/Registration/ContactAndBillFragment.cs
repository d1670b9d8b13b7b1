/*
 * Binds the contact and payment step of the registration to ContactAndBillViewModel. Each form
 * field gets a caption, an error text and an error flag from the field's Errors and IsValid, and
 * an input box tied to the field's Value. Captions, errors, flags, visibility and checked states
 * flow one way from the view model. Text bindings without OneWay use MvvmCross's default mode, so
 * what the user types goes back into the field values. All bindings are gathered in one set and
 * take effect only at Apply, which runs after the Next button has been found, because the spacing
 * setter needs that button.
 */
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using Selnoren.Core.ViewModels.Registration;
using Selnoren.Droid.Shared.Converters;
using Selnoren.Droid.Shared.Views.Activities.ActivityViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Plugin.Visibility;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;

namespace Selnoren.Droid.Shared.Views.Fragments.Registration
{
    /// <summary>
    /// Registration step between the SMS check and the account information: contact details and
    /// the payment method. Added to the back stack, so the system back action returns to the
    /// previous registration step hosted by RegisterContainerViewModel.
    /// </summary>
    [BuildingBlockFragmentPresentation(typeof(RegisterContainerViewModel), AddToBackStack = true)]
    public class ContactAndBillFragment : BaseFragment<ContactAndBillViewModel>
    {
        /// <summary>
        /// Kept as a field rather than a local so the NextButtonTopSpacing setter can reach it
        /// after the view is built; it is null until OnViewCreated, which the setter's null check
        /// allows for.
        /// </summary>
        private Button _btnNext;

        /// <summary>
        /// The base class inflates this layout, and every FindViewById below expects its ids; a
        /// missing id gives null for that view.
        /// </summary>
        protected override int FragmentLayoutId => Resource.Layout.fragment_registration_contactandbill;

        /// <summary>
        /// Bound from the view model's HTopConstantNxtButton: the spacing above the Next button, in
        /// dp. The getter always returns 0, so the binding only pushes values into the view.
        /// </summary>
        public float NextButtonTopSpacing
        {
            get => 0;
            // The value is in dp and the cast to int drops any fraction: 24 dp at a density of 3
            // gives 72 px, and 10.5 dp at a density of 1.5 gives 15.75, so 15 px.
            set
            {
                // _btnNext is assigned in OnViewCreated before the bindings are applied.
                _btnNext?.UpdateMargins(top: (int)Context.ConvertToPx(value, ComplexUnitType.Dip));
            }
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // This must run before set.Apply, because Apply pushes the first spacing value into
            // NextButtonTopSpacing, which moves this button.
            _btnNext = view.FindViewById<Button>(Resource.Id.btnNext);

            // Each Bind call below only records a binding in this set; none of them is active
            // until Apply at the end.
            var set = CreateBindingSet();

            // Contact and bill title
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvTitle)).For(x => x.Text).To(vm => vm.ContactAndBillTitleLabel).OneWay();

            // Salutation
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvSalutation)).For(x => x.Text).To(vm => vm.SalutationLabel).OneWay();

            var tilSalutation = view.FindViewById<TextInputLayout>(Resource.Id.tilSalutation);
            // The converter turns the field's Errors into the single text that the layout shows
            // under the box.
            set.Bind(tilSalutation).For(x => x.Error).To(vm => vm.Salutation.Errors).WithConversion<ValidatableErrorTextConverter>().OneWay();
            // ErrorEnabled is the inverse of IsValid, so the error line only appears while the
            // field is invalid; the same pattern repeats for every field below.
            set.Bind(tilSalutation).For(x => x.ErrorEnabled).To(vm => vm.Salutation.IsValid).WithConversion<InvertBoolConverter>().OneWay();

            // The salutation and the country are chosen in a picker opened by their commands, and
            // the box shows the name of the chosen item.
            var tietSalutation = view.FindViewById<TextInputEditText>(Resource.Id.tietSalutation);
            // Unlike the captions, this has no OneWay; the box shows the Name of the item held in
            // Salutation.Value, so it changes when a new item is set there.
            set.Bind(tietSalutation).For(x => x.Text).To(vm => vm.Salutation.Value.Name);
            // Both picker boxes share SelectLabel as their hint, which Android shows while the box
            // is empty.
            set.Bind(tietSalutation).For(x => x.Hint).To(vm => vm.SelectLabel).OneWay();
            // BindClick ties the view's click to the command, so a tap on the box runs
            // SalutationClickCommand.
            set.Bind(tietSalutation).For(x => x.BindClick()).To(vm => vm.SalutationClickCommand);

            // First name
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvFirstName)).For(x => x.Text).To(vm => vm.FirstNameLabel).OneWay();

            var tilFirstName = view.FindViewById<TextInputLayout>(Resource.Id.tilFirstName);
            set.Bind(tilFirstName).For(x => x.Error).To(vm => vm.FirstName.Errors).WithConversion<ValidatableErrorTextConverter>().OneWay();
            set.Bind(tilFirstName).For(x => x.ErrorEnabled).To(vm => vm.FirstName.IsValid).WithConversion<InvertBoolConverter>().OneWay();
            // With the default mode, typing here updates FirstName.Value, and a change to
            // FirstName.Value made by the view model shows in the box.
            set.Bind(view.FindViewById<TextInputEditText>(Resource.Id.tietFirstName)).For(x => x.Text).To(vm => vm.FirstName.Value);

            // Last name
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvLastName)).For(x => x.Text).To(vm => vm.LastNameLabel).OneWay();

            var tilLastName = view.FindViewById<TextInputLayout>(Resource.Id.tilLastName);
            set.Bind(tilLastName).For(x => x.Error).To(vm => vm.LastName.Errors).WithConversion<ValidatableErrorTextConverter>().OneWay();
            set.Bind(tilLastName).For(x => x.ErrorEnabled).To(vm => vm.LastName.IsValid).WithConversion<InvertBoolConverter>().OneWay();
            set.Bind(view.FindViewById<TextInputEditText>(Resource.Id.tietLastName)).For(x => x.Text).To(vm => vm.LastName.Value);

            // Address line 1
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvAddress)).For(x => x.Text).To(vm => vm.AddressLabel).OneWay();

            var tilAddress = view.FindViewById<TextInputLayout>(Resource.Id.tilAddress);
            set.Bind(tilAddress).For(x => x.Error).To(vm => vm.Address.Errors).WithConversion<ValidatableErrorTextConverter>().OneWay();
            set.Bind(tilAddress).For(x => x.ErrorEnabled).To(vm => vm.Address.IsValid).WithConversion<InvertBoolConverter>().OneWay();
            set.Bind(view.FindViewById<TextInputEditText>(Resource.Id.tietAddress)).For(x => x.Text).To(vm => vm.Address.Value);

            // Address line 2, optional
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvAddress2)).For(x => x.Text).To(vm => vm.Address2Label).OneWay();

            var tilAddress2 = view.FindViewById<TextInputLayout>(Resource.Id.tilAddress2);
            // The optional second address line has the same error bindings as the required fields,
            // so whether it can ever show an error depends on the view model's rules for Address2.
            set.Bind(tilAddress2).For(x => x.Error).To(vm => vm.Address2.Errors).WithConversion<ValidatableErrorTextConverter>().OneWay();
            set.Bind(tilAddress2).For(x => x.ErrorEnabled).To(vm => vm.Address2.IsValid).WithConversion<InvertBoolConverter>().OneWay();
            set.Bind(view.FindViewById<TextInputEditText>(Resource.Id.tietAddress2)).For(x => x.Text).To(vm => vm.Address2.Value);

            // Zip code
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvZipCode)).For(x => x.Text).To(vm => vm.ZipCodeLabel).OneWay();

            var tilZipCode = view.FindViewById<TextInputLayout>(Resource.Id.tilZipCode);
            set.Bind(tilZipCode).For(x => x.Error).To(vm => vm.ZipCode.Errors).WithConversion<ValidatableErrorTextConverter>().OneWay();
            set.Bind(tilZipCode).For(x => x.ErrorEnabled).To(vm => vm.ZipCode.IsValid).WithConversion<InvertBoolConverter>().OneWay();
            set.Bind(view.FindViewById<TextInputEditText>(Resource.Id.tietZipCode)).For(x => x.Text).To(vm => vm.ZipCode.Value);

            // City
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvCity)).For(x => x.Text).To(vm => vm.CityLabel).OneWay();

            var tilCity = view.FindViewById<TextInputLayout>(Resource.Id.tilCity);
            set.Bind(tilCity).For(x => x.Error).To(vm => vm.City.Errors).WithConversion<ValidatableErrorTextConverter>().OneWay();
            set.Bind(tilCity).For(x => x.ErrorEnabled).To(vm => vm.City.IsValid).WithConversion<InvertBoolConverter>().OneWay();
            set.Bind(view.FindViewById<TextInputEditText>(Resource.Id.tietCity)).For(x => x.Text).To(vm => vm.City.Value);

            // Country
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvCountry)).For(x => x.Text).To(vm => vm.CountryLabel).OneWay();

            var tilCountry = view.FindViewById<TextInputLayout>(Resource.Id.tilCountry);
            set.Bind(tilCountry).For(x => x.Error).To(vm => vm.Country.Errors).WithConversion<ValidatableErrorTextConverter>().OneWay();
            set.Bind(tilCountry).For(x => x.ErrorEnabled).To(vm => vm.Country.IsValid).WithConversion<InvertBoolConverter>().OneWay();

            var tietCountry = view.FindViewById<TextInputEditText>(Resource.Id.tietCountry);
            // Like the salutation, the box shows a property of the chosen item, here the
            // CountryName of Country.Value.
            set.Bind(tietCountry).For(x => x.Text).To(vm => vm.Country.Value.CountryName);
            set.Bind(tietCountry).For(x => x.Hint).To(vm => vm.SelectLabel).OneWay();
            // A tap runs CountryClickCommand, in the same way as the salutation box.
            set.Bind(tietCountry).For(x => x.BindClick()).To(vm => vm.CountryClickCommand);

            // Payment method
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvPayBy)).For(x => x.Text).To(vm => vm.PayByLabel).OneWay();

            // Each option is checked one way from its Is...Selected flag and a tap goes through its
            // command; the view model keeps the choice exclusive and the bound flags redraw the
            // other options. An option the platform does not allow is hidden.
            var rbPrepaid = view.FindViewById<CompoundButton>(Resource.Id.rbPrepaid);
            set.Bind(rbPrepaid).For(x => x.Text).To(vm => vm.PrepaidLabel).OneWay();
            // Because this is OneWay, the button's checked state is never written back; only the
            // view model's flag decides which option is checked.
            set.Bind(rbPrepaid).For(x => x.Checked).To(vm => vm.IsPrepaidSelected).OneWay();
            set.Bind(rbPrepaid).For(x => x.BindClick()).To(vm => vm.PrepaidCommand);
            // The inverted converter maps IsPrepaidHidden = true to a hidden button and false to a
            // visible one.
            set.Bind(rbPrepaid).For(x => x.Visibility).To(vm => vm.IsPrepaidHidden).WithConversion<MvxInvertedVisibilityValueConverter>();

            var rbDirectDebit = view.FindViewById<CompoundButton>(Resource.Id.rbDirectDebit);
            set.Bind(rbDirectDebit).For(x => x.Text).To(vm => vm.DebitLabel).OneWay();
            set.Bind(rbDirectDebit).For(x => x.Checked).To(vm => vm.IsDirectDebitSelected).OneWay();
            // A tap on the direct debit option runs DirectlyCommand, under that name.
            set.Bind(rbDirectDebit).For(x => x.BindClick()).To(vm => vm.DirectlyCommand);
            set.Bind(rbDirectDebit).For(x => x.Visibility).To(vm => vm.IsDirectDebitHidden).WithConversion<MvxInvertedVisibilityValueConverter>();

            var rbInvoiceAfter = view.FindViewById<CompoundButton>(Resource.Id.rbInvoiceAfter);
            set.Bind(rbInvoiceAfter).For(x => x.Text).To(vm => vm.InvoiceAfterLabel).OneWay();
            // The "invoice after" option reads the view model's post-paid flag and command.
            set.Bind(rbInvoiceAfter).For(x => x.Checked).To(vm => vm.IsPostPaidSelected).OneWay();
            set.Bind(rbInvoiceAfter).For(x => x.BindClick()).To(vm => vm.InvoiceAfterCommand);
            set.Bind(rbInvoiceAfter).For(x => x.Visibility).To(vm => vm.IsPostPaidHidden).WithConversion<MvxInvertedVisibilityValueConverter>();

            // IBAN, shown for direct debit only
            var tvIban = view.FindViewById<TextView>(Resource.Id.tvIban);
            set.Bind(tvIban).For(x => x.Text).To(vm => vm.IBANLabel).OneWay();
            // The caption and the box below both bind to IsIbanHidden, so they appear and
            // disappear together.
            set.Bind(tvIban).For(x => x.Visibility).To(vm => vm.IsIbanHidden).WithConversion<MvxInvertedVisibilityValueConverter>();

            var tilIban = view.FindViewById<TextInputLayout>(Resource.Id.tilIban);
            set.Bind(tilIban).For(x => x.Error).To(vm => vm.IBAN.Errors).WithConversion<ValidatableErrorTextConverter>().OneWay();
            set.Bind(tilIban).For(x => x.ErrorEnabled).To(vm => vm.IBAN.IsValid).WithConversion<InvertBoolConverter>().OneWay();
            // Hiding the layout also hides its error line, whatever IBAN.IsValid says.
            set.Bind(tilIban).For(x => x.Visibility).To(vm => vm.IsIbanHidden).WithConversion<MvxInvertedVisibilityValueConverter>();
            set.Bind(view.FindViewById<TextInputEditText>(Resource.Id.tietIban)).For(x => x.Text).To(vm => vm.IBAN.Value);

            // BIC, shown when the IBAN does not give it
            var tvBic = view.FindViewById<TextView>(Resource.Id.tvBic);
            set.Bind(tvBic).For(x => x.Text).To(vm => vm.BicLabel).OneWay();
            // As with the IBAN, the caption and the box share one flag, here IsBicHidden.
            set.Bind(tvBic).For(x => x.Visibility).To(vm => vm.IsBicHidden).WithConversion<MvxInvertedVisibilityValueConverter>();

            var tilBic = view.FindViewById<TextInputLayout>(Resource.Id.tilBic);
            set.Bind(tilBic).For(x => x.Error).To(vm => vm.BIC.Errors).WithConversion<ValidatableErrorTextConverter>().OneWay();
            set.Bind(tilBic).For(x => x.ErrorEnabled).To(vm => vm.BIC.IsValid).WithConversion<InvertBoolConverter>().OneWay();
            set.Bind(tilBic).For(x => x.Visibility).To(vm => vm.IsBicHidden).WithConversion<MvxInvertedVisibilityValueConverter>();
            set.Bind(view.FindViewById<TextInputEditText>(Resource.Id.tietBic)).For(x => x.Text).To(vm => vm.BIC.Value);

            // Next button
            set.Bind(_btnNext).For(x => x.Text).To(vm => vm.NextLabel).OneWay();
            // A tap on Next runs NextCommand; whether it moves on to the next step is decided in
            // the view model.
            set.Bind(_btnNext).For(x => x.BindClick()).To(vm => vm.NextCommand);
            // The target is this fragment, not a view: each new HTopConstantNxtButton value goes
            // through the NextButtonTopSpacing setter and becomes the button's top margin in
            // pixels.
            set.Bind(this).For(x => x.NextButtonTopSpacing).To(vm => vm.HTopConstantNxtButton);

            // Apply creates every binding above and pushes the view model's current values into
            // the views, including the first spacing value.
            set.Apply();
        }
    }
}
