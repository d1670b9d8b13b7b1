/*
 * Spinner adapter that labels countries for a phone code picker, using the base adapter's layouts
 * for both views.
 */
using Android.Content;
using Android.Text.Style;

using MvvmCross.Platforms.Android.Binding.BindingContext;

using Xamarin.Spanny;

using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Selnoren.Core.Models;

namespace Selnoren.Droid.Shared.Adapters.Spinner
{
    public class PhoneCountryCodeAdapter : SpinnerBaseAdapter
    {
        public PhoneCountryCodeAdapter(Context context, IMvxAndroidBindingContext bindingContext)
            : base(context, bindingContext)
        {
        }

        protected override Spanny MakeText(object item)
        {
            var country = (Country)item;

            var spanny = new Spanny();

            // A country code containing a hyphen shows only its phone code. Otherwise the label is
            // the country name, a space, then the phone code tinted with subTextColor.
            if (country.CountryCode.Contains("-"))
            {
                spanny.Append(country.CountryPhoneCode);
            }
            else
            {
                spanny.Append(country.CountryName);
                spanny.Append(" ");
                spanny.Append(country.CountryPhoneCode, new ForegroundColorSpan(Context.GetColorCompat(Resource.Color.subTextColor)));
            }

            return spanny;
        }
    }
}
