/*
 * Picks the background drawable for a map filter item from its selected flag: the selected
 * background when true, the default one when false.
 */
using System;
using System.Globalization;

using Android.App;
using Android.Content;
using Android.Graphics.Drawables;

using Microsoft.Extensions.Logging;

using MvvmCross.Converters;

using Syretia.BuildingBlocks.Mobile.Droid.Extensions;

using Xamarin.Essentials;

using Serilog;
using Microsoft.Extensions.Logging.Abstractions;

namespace Selnoren.Droid.Shared.Converters
{
    public class MapFilterBackgroundConverter : MvxValueConverter<bool, Drawable>
    {
        protected override Drawable Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value)
            {
                // Both branches return null when no activity is current, so the target then
                // receives no drawable.
                return Platform.CurrentActivity?.GetDrawableCompat(Resource.Drawable.bg_mapfilter_default);
            }

            return Platform.CurrentActivity?.GetDrawableCompat(Resource.Drawable.bg_mapfilter_selected);
        }
    }
}
