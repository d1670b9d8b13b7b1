/*
 * Spinner adapter for SimpleLocation items that uses two layouts. The closed spinner shows only
 * the location name, while each dropdown row shows the top-level name together with the name. A
 * recycled view is reused when one is passed in, and a layout is only inflated when it is null.
 */
using Android.Content;
using Android.Views;
using Android.Widget;

using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;

using Selnoren.Apps.Domain.API;

namespace Selnoren.Droid.Shared.Adapters.Spinner
{
    public class LocationDropDownAdapter : MvxAdapter
    {
        private Context _context;

        public LocationDropDownAdapter(Context context, IMvxAndroidBindingContext bindingContext)
            : base(context, bindingContext)
        {
            _context = context;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Raw items must be SimpleLocation instances; any other type makes this cast throw.
            var location = (SimpleLocation)GetRawItem(position);

            if (convertView == null)
            {
                // Inflated without attaching to the parent, because the spinner adds the returned
                // view itself.
                convertView = LayoutInflater.FromContext(_context).Inflate(Resource.Layout.item_selected_locationdropdown, parent, false);
            }

            convertView.FindViewById<TextView>(Resource.Id.Name).Text = location.Name;

            return convertView;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            var location = (SimpleLocation)GetRawItem(position);

            if (convertView == null)
            {
                convertView = LayoutInflater.FromContext(_context).Inflate(Resource.Layout.item_locationdropdown, parent, false);
            }

            convertView.FindViewById<TextView>(Resource.Id.TopLevelName).Text = location.TopLevelName;
            convertView.FindViewById<TextView>(Resource.Id.Name).Text = location.Name;

            return convertView;
        }
    }

}
