/*
 * An Android RecyclerView view holder for a phone-number edit row. Once a PhoneNumberEditRowModel
 * is attached, it binds the phone field, country label, validation text and icons to that model.
 * Taps on the delete icon and the validation text go through OnClick to the model's own commands.
 */
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Droid.Shared.Converters;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class MobileEditRowDefinition : DefinitionViewHolder, View.IOnClickListener
    {
        public MobileEditRowDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context)
            : base(resourceId, parent, context)
        {
            // DelayBind holds off building these bindings until a data context is set, so the set
            // can be typed on the row model.
            this.DelayBind(() =>
            {
                var deleteButton = ItemView.FindViewById<ImageView>(Resource.Id.ivDelete);
                // Delete and validation taps use this class's OnClick instead of bound commands,
                // because OnClick passes the row model itself as the command parameter.
                deleteButton!.SetOnClickListener(this);

                var validationText = ItemView.FindViewById<TextView>(Resource.Id.tvValidate);
                validationText!.SetOnClickListener(this);

                var set = this.CreateBindingSet<MobileEditRowDefinition, PhoneNumberEditRowModel>();
                set.Bind(ItemView.FindViewById<EditText>(Resource.Id.etPhone)).For(x => x.Text).To(vm => vm.Number);
                set.Bind(validationText).For(x => x.Text).To(vm => vm.ValidateLabel);
                // The validation text shows only while IsValid is false, through
                // InvertBoolConverter. The mark icon below takes its Visibility from IsValid
                // through InvisibilityValueConverter instead.
                set.Bind(validationText).For(x => x.BindVisible()).To(vm => vm.IsValid).WithConversion<InvertBoolConverter>();
                set.Bind(ItemView.FindViewById<ImageView>(Resource.Id.ivDelete)!).For(x => x.BindVisible()).To(vm => vm.ShowDelete);
                set.Bind(ItemView.FindViewById<ImageView>(Resource.Id.ivMark)!).For(x => x.Visibility).To(vm => vm.IsValid).WithConversion<InvisibilityValueConverter>();
                var countryText = ItemView.FindViewById<TextView>(Resource.Id.tvCountry);
                set.Bind(countryText!).For(x => x.Text).To(vm => vm.SelectedCountryValue);
                set.Bind(countryText!).For(x => x.BindClick()).To(vm => vm.CountryClickCommand);

                set.Apply();
            });
        }

        public void OnClick(View? v)
        {
            // The cast throws if the data context is not a PhoneNumberEditRowModel. Taps on views
            // other than the two checked below do nothing.
            var model = (PhoneNumberEditRowModel)DataContext!;

            if (v!.Id == Resource.Id.ivDelete)
            {
                model.DeleteCommand!.Execute(model);
            }
            else if (v.Id == Resource.Id.tvValidate)
            {
                model.ValidateCommand!.Execute(model);
            }
        }
    }
}
