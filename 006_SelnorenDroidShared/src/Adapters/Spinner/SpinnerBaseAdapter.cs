/*
 * Base spinner adapter that inflates one layout for the closed spinner and another for dropdown
 * rows, then fills either one with formatted text from MakeText. Subclasses override only MakeText
 * to choose what each item shows; the default uses the item's ToString.
 */
using Android.Content;
using Android.Views;
using Android.Widget;

using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;

using Xamarin.Spanny;

namespace Selnoren.Droid.Shared.Adapters.Spinner
{
    public class SpinnerBaseAdapter : MvxAdapter
    {
        private readonly Context _context;

        public SpinnerBaseAdapter(Context context, IMvxAndroidBindingContext bindingContext)
            : base(context, bindingContext)
        {
            _context = context;
        }

        /// <summary>
        /// Builds the collapsed spinner view. Its layout's root must be a TextView, because the
        /// view is cast to one directly before the text is set.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                convertView = LayoutInflater.FromContext(_context).Inflate(Resource.Layout.item_spinner_selected, parent, false);
            }

            ((TextView)convertView).TextFormatted = MakeText(GetRawItem(position));

            return convertView;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                convertView = LayoutInflater.FromContext(_context).Inflate(Resource.Layout.item_spinner, parent, false);
            }

            ((TextView)convertView).TextFormatted = MakeText(GetRawItem(position));
            return convertView;
        }

        protected virtual Spanny MakeText(object item)
        {
            return new Spanny(item.ToString());
        }
    }
}
