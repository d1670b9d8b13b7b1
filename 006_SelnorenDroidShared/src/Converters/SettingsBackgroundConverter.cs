/*
 * Resolves the theme's selectableItemBackground for a settings row when the flag is true, giving
 * the row the platform touch feedback. False yields no background.
 */
using System;
using System.Globalization;

using Android.App;
using Android.Graphics.Drawables;

using Microsoft.Extensions.Logging;

using MvvmCross.Converters;

using Selnoren.Core;

using Syretia.BuildingBlocks.Mobile.Droid.Extensions;

using Xamarin.Essentials;

using Serilog;
using Microsoft.Extensions.Logging.Abstractions;

namespace Selnoren.Droid.Shared.Converters
{
    public class SettingsBackgroundConverter : MvxValueConverter<bool, Drawable>
    {
        protected override Drawable Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value)
            {
                return null;
            }
            // The theme attribute is read through a styled-attribute array; index 0 of the result
            // matches this single entry.
            var attrs = new int[] { Resource.Attribute.selectableItemBackground };
            var ta = Platform.CurrentActivity?.ObtainStyledAttributes(attrs);
            if (ta == null)
            {
                return null;
            }

            // The second argument is the default, so this is 0 if the attribute has no resource.
            var drawableResource = ta.GetResourceId(0, 0);

            return Platform.CurrentActivity?.GetDrawableCompat(drawableResource);
        }
    }
}
