/*
 * Shows countries in a picker with styled text. GetView reuses the base row, which must be a
 * TextView, and replaces its text with a span built from the Country at that position.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.Views.PickerView;
using Xamarin.Spanny;

namespace Selnoren.Droid.Shared.Adapters
{
    public class PhoneCountryCodeAdapter : PickerViewAdapter
    {
        private readonly List<Country> _items;

        /// <summary>
        /// The base gets a separate object list made by Cast and ToList, while GetView reads
        /// _items, so both lists are assumed to keep the same order and length.
        /// </summary>
        public PhoneCountryCodeAdapter(Context context, int resource, List<Country> items) : base(context, resource,
            items.Cast<object>().ToList())
        {
            _items = items;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = (TextView)base.GetView(position, convertView, parent);

            view.TextFormatted = GetText(_items[position]);

            return view;
        }

        private Spanny GetText(Country country)
        {
            var spanny = new Spanny();

            // A country code containing a hyphen shows only the phone code. Otherwise a name
            // "Spain" and phone code "+34" become "Spain +34", with "+34" tinted in subTextColor.
            if (country.CountryCode.Contains("-"))
            {
                spanny.Append(country.CountryPhoneCode);
                return spanny;
            }

            spanny.Append(country.CountryName);
            spanny.Append(" ");
            spanny.Append(country.CountryPhoneCode,
                new ForegroundColorSpan(Context.GetColorCompat(Resource.Color.subTextColor)));

            return spanny;
        }
    }
}
