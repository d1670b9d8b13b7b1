/*
 * Gives a map filter label its text colour from the selected flag: white when true and black when
 * false, matching MapFilterImageColorConverter.
 */
using System;
using System.Globalization;

using Android.Graphics;

using Microsoft.Extensions.Logging;

using MvvmCross.Converters;

using Serilog;
using Microsoft.Extensions.Logging.Abstractions;

namespace Selnoren.Droid.Shared.Converters
{
    public class MapFilterTextColorConverter : MvxValueConverter<bool, Color>
    {
        protected override Color Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value)
            {
                return Color.Black;
            }

            return Color.White;
        }
    }
}
