/*
 * Treats the bound string as a numeric drawable resource id and loads that drawable through the
 * current activity.
 */
using System;
using System.Globalization;

using Android.Graphics.Drawables;

using Microsoft.Extensions.Logging;

using MvvmCross.Converters;

using Syretia.BuildingBlocks.Mobile.Droid.Extensions;

using Xamarin.Essentials;

using Serilog;
using Microsoft.Extensions.Logging.Abstractions;

namespace Selnoren.Droid.Shared.Converters
{
    public class StringIdToDrawableConverter : MvxValueConverter<string, Drawable>
    {
        protected override Drawable Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null, empty or non-numeric string, or no current activity, yields null, so the
            // target shows no image.
            if (!string.IsNullOrEmpty(value) && System.Int32.TryParse(value, out int resourceId))
            {
                return Platform.CurrentActivity?.GetDrawableCompat(resourceId);
            }

            return null;
        }
    }
}
