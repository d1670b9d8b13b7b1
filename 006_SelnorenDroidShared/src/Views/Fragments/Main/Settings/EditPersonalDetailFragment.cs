/*
 * Connects a personal-details edit form to its view model through one MvvmCross binding set built
 * in OnViewCreated. Each of the seven fields repeats the same pattern: a caption TextView fed
 * one-way from a label property, a TextInputLayout whose error text and error flag follow the
 * field's Errors and IsValid, and a TextInputEditText bound to the field's value. Salutation and
 * Country display a property of a selected object and send taps to a command. The bindings are
 * only collected until Apply runs at the end, so that call must stay after every Bind.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using Selnoren.Core.ViewModels.Main.Settings;
using Selnoren.Droid.Shared.Converters;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Selnoren.Core.ViewModels.Main;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Settings
{
    /// <summary>
    /// Presented inside the MainViewModel host and added to the back stack, so Back returns to the
    /// screen that opened it.
    /// </summary>
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class EditPersonalDetailFragment : BaseFragment<EditPersonalDetailsViewModel>
    {
        /// <summary>
        /// Every FindViewById in OnViewCreated looks up an id that must exist in this layout.
        /// </summary>
        protected override int FragmentLayoutId => Resource.Layout.fragment_editaccount;

        public override void OnResume()
        {
            base.OnResume();
            // Runs on each resume rather than once, so the up arrow is set again whenever the
            // fragment comes back to the foreground; with no toolbar the null-conditional skips
            // the call.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The set is typed to EditPersonalDetailsViewModel, so each To expression below is
            // checked against that view model's properties.
            var set = CreateBindingSet();

            #region Salutation
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvSalutation))
                .For(x => x.Text)
                .To(vm => vm.SalutationLabel)
                .OneWay();

            var tilSalutation = view.FindViewById<TextInputLayout>(Resource.Id.tilSalutation);

            // Errors is not text itself; the converter turns it into the string shown under the
            // field.
            set.Bind(tilSalutation)
                .For(x => x.Error)
                .To(vm => vm.Salutation.Errors)
                .WithConversion<ValidatableErrorTextConverter>()
                .OneWay();

            // ErrorEnabled is the inverse of IsValid: IsValid false gives ErrorEnabled true and
            // the error line appears, IsValid true hides it.
            set.Bind(tilSalutation)
                .For(x => x.ErrorEnabled)
                .To(vm => vm.Salutation.IsValid)
                .WithConversion<InvertBoolConverter>()
                .OneWay();

            var tietSalutation = view.FindViewById<TextInputEditText>(Resource.Id.tietSalutation);

            // Shows the Name of the selected salutation object rather than a typed string; no mode
            // is given, so the target's default mode applies.
            set.Bind(tietSalutation)
                .For(x => x.Text)
                .To(vm => vm.Salutation.Value.Name);

            // BindClick routes taps on the edit text to SalutationClickCommand.
            set.Bind(tietSalutation)
                .For(x => x.BindClick())
                .To(vm => vm.SalutationClickCommand);
            #endregion

            #region FirstName
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvFirstName))
                .For(x => x.Text)
                .To(vm => vm.FirstNameLabel)
                .OneWay();

            var tilFirstName = view.FindViewById<TextInputLayout>(Resource.Id.tilFirstName);

            set.Bind(tilFirstName)
                .For(x => x.Error)
                .To(vm => vm.FirstName.Errors)
                .WithConversion<ValidatableErrorTextConverter>()
                .OneWay();

            set.Bind(tilFirstName)
                .For(x => x.ErrorEnabled)
                .To(vm => vm.FirstName.IsValid)
                .WithConversion<InvertBoolConverter>()
                .OneWay();

            var tietFirstName = view.FindViewById<TextInputEditText>(Resource.Id.tietFirstName);

            // With no mode given, MvvmCross uses the target's default, which for edit-text Text is
            // two-way, so typed text is written back to FirstName.Value and can drive its Errors
            // and IsValid.
            set.Bind(tietFirstName)
                .For(x => x.Text)
                .To(vm => vm.FirstName.Value);
            #endregion

            #region LastName
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvLastName))
                .For(x => x.Text)
                .To(vm => vm.LastNameLabel)
                .OneWay();

            var tilLastName = view.FindViewById<TextInputLayout>(Resource.Id.tilLastName);

            // Same error-text and error-flag pair as the first name, driven by LastName; each
            // region only swaps the view ids and the view-model field.
            set.Bind(tilLastName)
                .For(x => x.Error)
                .To(vm => vm.LastName.Errors)
                .WithConversion<ValidatableErrorTextConverter>()
                .OneWay();

            set.Bind(tilLastName)
                .For(x => x.ErrorEnabled)
                .To(vm => vm.LastName.IsValid)
                .WithConversion<InvertBoolConverter>()
                .OneWay();

            var tietLastName = view.FindViewById<TextInputEditText>(Resource.Id.tietLastName);

            // Two-way by default like the first name, so edits update LastName.Value.
            set.Bind(tietLastName)
                .For(x => x.Text)
                .To(vm => vm.LastName.Value);
            #endregion

            #region Address
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvAddress))
                .For(x => x.Text)
                .To(vm => vm.AddressLabel)
                .OneWay();

            var tilAddress = view.FindViewById<TextInputLayout>(Resource.Id.tilAddress);

            // Address and Address2 are separate validatable fields, each with its own
            // TextInputLayout and error state.
            set.Bind(tilAddress)
                .For(x => x.Error)
                .To(vm => vm.Address.Errors)
                .WithConversion<ValidatableErrorTextConverter>()
                .OneWay();

            set.Bind(tilAddress)
                .For(x => x.ErrorEnabled)
                .To(vm => vm.Address.IsValid)
                .WithConversion<InvertBoolConverter>()
                .OneWay();

            var tietAddress = view.FindViewById<TextInputEditText>(Resource.Id.tietAddress);

            set.Bind(tietAddress)
                .For(x => x.Text)
                .To(vm => vm.Address.Value);
            #endregion

            #region Address2
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvAddress2))
                .For(x => x.Text)
                .To(vm => vm.Address2Label)
                .OneWay();

            var tilAddress2 = view.FindViewById<TextInputLayout>(Resource.Id.tilAddress2);

            set.Bind(tilAddress2)
                .For(x => x.Error)
                .To(vm => vm.Address2.Errors)
                .WithConversion<ValidatableErrorTextConverter>()
                .OneWay();

            set.Bind(tilAddress2)
                .For(x => x.ErrorEnabled)
                .To(vm => vm.Address2.IsValid)
                .WithConversion<InvertBoolConverter>()
                .OneWay();

            var tietAddress2 = view.FindViewById<TextInputEditText>(Resource.Id.tietAddress2);

            // Bound by default mode, so the second address line is written back as the user types.
            set.Bind(tietAddress2)
                .For(x => x.Text)
                .To(vm => vm.Address2.Value);
            #endregion

            #region ZipCode
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvZipCode))
                .For(x => x.Text)
                .To(vm => vm.ZipCodeLabel)
                .OneWay();

            var tilZipCode = view.FindViewById<TextInputLayout>(Resource.Id.tilZipCode);

            // The postal code gets the same converter-based error text; any format rule comes from
            // ZipCode's own validation.
            set.Bind(tilZipCode)
                .For(x => x.Error)
                .To(vm => vm.ZipCode.Errors)
                .WithConversion<ValidatableErrorTextConverter>()
                .OneWay();

            set.Bind(tilZipCode)
                .For(x => x.ErrorEnabled)
                .To(vm => vm.ZipCode.IsValid)
                .WithConversion<InvertBoolConverter>()
                .OneWay();

            var tietZipCode = view.FindViewById<TextInputEditText>(Resource.Id.tietZipCode);

            set.Bind(tietZipCode)
                .For(x => x.Text)
                .To(vm => vm.ZipCode.Value);
            #endregion

            #region City
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvCity))
                .For(x => x.Text)
                .To(vm => vm.CityLabel)
                .OneWay();

            var tilCity = view.FindViewById<TextInputLayout>(Resource.Id.tilCity);

            set.Bind(tilCity)
                .For(x => x.Error)
                .To(vm => vm.City.Errors)
                .WithConversion<ValidatableErrorTextConverter>()
                .OneWay();

            // As in the other fields, an invalid city turns the error line on through
            // InvertBoolConverter.
            set.Bind(tilCity)
                .For(x => x.ErrorEnabled)
                .To(vm => vm.City.IsValid)
                .WithConversion<InvertBoolConverter>()
                .OneWay();

            var tietCity = view.FindViewById<TextInputEditText>(Resource.Id.tietCity);

            set.Bind(tietCity)
                .For(x => x.Text)
                .To(vm => vm.City.Value);
            #endregion

            #region Country
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvCountry))
                .For(x => x.Text)
                .To(vm => vm.CountryLabel)
                .OneWay();

            var tilCountry = view.FindViewById<TextInputLayout>(Resource.Id.tilCountry);

            set.Bind(tilCountry)
                .For(x => x.Error)
                .To(vm => vm.Country.Errors)
                .WithConversion<ValidatableErrorTextConverter>()
                .OneWay();

            set.Bind(tilCountry)
                .For(x => x.ErrorEnabled)
                .To(vm => vm.Country.IsValid)
                .WithConversion<InvertBoolConverter>()
                .OneWay();

            var tietCountry = view.FindViewById<TextInputEditText>(Resource.Id.tietCountry);

            // Displays CountryName of the selected country object, mirroring the salutation field.
            set.Bind(tietCountry)
                .For(x => x.Text)
                .To(vm => vm.Country.Value.CountryName);

            // Taps go to CountryClickCommand, as with the salutation field.
            set.Bind(tietCountry)
                .For(x => x.BindClick())
                .To(vm => vm.CountryClickCommand);
            #endregion

            // Looked up as a TextView, so the save view only needs to be a TextView or a subclass
            // of it.
            var btnSave = view.FindViewById<TextView>(Resource.Id.btnSave);

            set.Bind(btnSave)
                .For(x => x.Text)
                .To(vm => vm.SaveLabel)
                .OneWay();

            // Clicks on the save view execute SaveCommand.
            set.Bind(btnSave)
                .For(x => x.BindClick())
                .To(vm => vm.SaveCommand)
                .OneWay();

            // Applies every binding collected above at once; a Bind added after this line would
            // not be applied.
            set.Apply();
        }
    }
}
