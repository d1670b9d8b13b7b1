/*
 * Array adapter over plain objects that uses the base row view and returns it typed as a TextView;
 * PickerView fills its dialog list with it.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.PickerView {
    public class PickerViewAdapter : ArrayAdapter {
        public PickerViewAdapter(Context context, int resource, List<object> items) : base(context, resource, items) { }

        public override View GetView(int position, View convertView, ViewGroup parent) {
            return (TextView) base.GetView(position, convertView, parent);
        }
    }
}
