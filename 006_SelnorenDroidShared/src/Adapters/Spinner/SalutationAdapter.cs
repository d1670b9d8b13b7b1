/*
 * Spinner adapter that shows each Salutation by its Name; items of any other type make the cast in
 * MakeText throw.
 */
using Android.Content;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Xamarin.Spanny;
using Selnoren.Core.Models;

namespace Selnoren.Droid.Shared.Adapters.Spinner
{
    public class SalutationAdapter : SpinnerBaseAdapter
    {
        public SalutationAdapter(Context context, IMvxAndroidBindingContext bindingContext)
            : base(context, bindingContext)
        {
        }

        protected override Spanny MakeText(object item)
        {
            return new Spanny(((Salutation)item).Name);
        }
    }
}
