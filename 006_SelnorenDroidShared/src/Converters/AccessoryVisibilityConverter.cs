/*
 * Hides a list accessory view when its ListAccessory is None and shows it for every other value.
 * Gone also removes the view's space from the layout.
 */
using System;
using System.Globalization;

using Android.Views;

using Microsoft.Extensions.Logging;

using MvvmCross;
using MvvmCross.Converters;

using Serilog;
using Microsoft.Extensions.Logging.Abstractions;
using Selnoren.Core.Enums;

namespace Selnoren.Droid.Shared.Converters
{
    public class AccessoryVisibilityConverter : MvxValueConverter<ListAccessory, ViewStates>
    {
        protected override ViewStates Convert(ListAccessory value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == ListAccessory.None)
                return ViewStates.Gone;
            else
                return ViewStates.Visible;
        }
    }
}
