/*
 * Treats the bound string as a numeric Android colour resource id and resolves it through the
 * current activity.
 */
using Android.Graphics;

using Java.Lang;

using System;
using System.Globalization;

using Microsoft.Extensions.Logging;

using MvvmCross.Converters;

using Serilog;
using Microsoft.Extensions.Logging.Abstractions;

using Xamarin.Essentials;

using Syretia.BuildingBlocks.Mobile.Droid.Extensions;

namespace Selnoren.Droid.Shared.Converters
{
    public class StringIdToColorConverter : MvxValueConverter<string, Color>
    {
        protected override Color Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Empty, null or non-numeric input, for example "abc", skips the lookup and yields
            // black. By contrast, "42" would be looked up as id 42.
            if (!string.IsNullOrEmpty(value) && Int32.TryParse(value, out int colorId))
            {
                return Platform.CurrentActivity.GetColorCompat(colorId);
            }

            return Color.Black;
        }
    }
}
