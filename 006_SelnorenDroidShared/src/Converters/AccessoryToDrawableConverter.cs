/*
 * Turns a ListAccessory value into the matching drawable from the app resources, loaded through
 * the current activity. Returns null when no activity is current or when the value has no case,
 * such as None. For None, AccessoryVisibilityConverter also hides the view.
 */
using System;
using System.Globalization;

using Android.Content;
using Android.Graphics.Drawables;

using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Converters;

using Syretia.BuildingBlocks.Mobile.Droid.Extensions;

using Xamarin.Essentials;

using Serilog;
using Microsoft.Extensions.Logging.Abstractions;
using Selnoren.Core.Enums;

namespace Selnoren.Droid.Shared.Converters
{
    public class AccessoryToDrawableConverter : MvxValueConverter<ListAccessory, Drawable>
    {
        protected override Drawable Convert(ListAccessory value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case ListAccessory.ArrowRight:
                    return Platform.CurrentActivity?.GetDrawableCompat(Resource.Drawable.arrow_next);
                case ListAccessory.PlayIcon:
                    return Platform.CurrentActivity?.GetDrawableCompat(Resource.Drawable.play_icon);
                case ListAccessory.StopIcon:
                    return Platform.CurrentActivity?.GetDrawableCompat(Resource.Drawable.stop_icon);
                case ListAccessory.ChatIconTransparent:
                    return Platform.CurrentActivity?.GetDrawableCompat(Resource.Drawable.ic_chat);
                case ListAccessory.ChatIconColored:
                    return Platform.CurrentActivity?.GetDrawableCompat(Resource.Drawable.ic_chat_colored);
            }

            // Reached for None and any other unlisted value, so the target receives no image.
            return null;
        }
    }
}
