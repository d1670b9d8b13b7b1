/*
 * Turns arbitrary objects into picker row titles by reading a property, or a dotted chain of
 * properties, named at construction through reflection. GetView lets the base adapter build or
 * recycle the row, then overwrites its text with the title for the object at that position, so the
 * row layout's root must be a TextView.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Android.Views;
using Android.Widget;
using Syretia.BuildingBlocks.Mobile.Droid.Views.PickerView;

namespace Selnoren.Droid.Shared.Adapters
{
    public class MyPickerViewAdapter : PickerViewAdapter
    {
        private readonly List<object> _items;

        private readonly string _displayPropertyName;

        public MyPickerViewAdapter(Context context, int resource, List<object> items, string displayPropertyName) : base(context,
            resource, items)
        {
            _items = items;

            _displayPropertyName = displayPropertyName;
        }


        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = (TextView)base.GetView(position, convertView, parent);

            view.Text = GetTitleFromItem(_items[position]);

            return view;
        }

        private string GetTitleFromItem(object item)
        {
            // With no property name, or with a null item, the row falls back to ToString, which
            // gives null for a null item.
            if (string.IsNullOrWhiteSpace(_displayPropertyName) || item == null) return item?.ToString();

            var props = _displayPropertyName
                .Trim()
                .Split(".".ToCharArray(),
                    StringSplitOptions.RemoveEmptyEntries);

            var evaluableObject = item;

            PropertyInfo property = null;

            // Each step moves to the property's value only when that value is a non-string class
            // instance. For "Address.City" the loop lands on the Address object, and the final
            // read takes City from it; a null value or a missing property leaves the current
            // object in place.
            foreach (var prop in props)
            {
                property = evaluableObject.GetType().GetTypeInfo().GetProperty(prop);

                var childType = property?.GetValue(evaluableObject)?.GetType();

                if (childType != null && childType.IsClass && !childType.Equals(typeof(string))) evaluableObject = property.GetValue(evaluableObject);
            }

            return property?.GetValue(evaluableObject)?.ToString();
        }
    }
}
