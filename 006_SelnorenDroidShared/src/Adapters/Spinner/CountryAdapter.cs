/*
 * Spinner adapter that shows each Country by its CountryName, in both the selected view and the
 * dropdown rows laid out by the base adapter.
 */
using Android.Content;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Xamarin.Spanny;
using Selnoren.Core.Models;

namespace Selnoren.Droid.Shared.Adapters.Spinner
{
    public class CountryAdapter : SpinnerBaseAdapter
    {
        public CountryAdapter(Context context, IMvxAndroidBindingContext bindingContext)
            : base(context, bindingContext)
        {
        }

        protected override Spanny MakeText(object item)
        {
            return new Spanny(((Country)item).CountryName);
        }
    }
}
