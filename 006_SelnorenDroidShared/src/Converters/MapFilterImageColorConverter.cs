/*
 * Tints a map filter icon from its selected flag: white when true, black when false. Each colour
 * is wrapped as a single-colour ColorStateList, so the tint is the same in every view state.
 */
using System;
using System.Globalization;

using Android.Content.Res;
using Android.Graphics;

using Microsoft.Extensions.Logging;

using MvvmCross.Converters;

using Serilog;
using Microsoft.Extensions.Logging.Abstractions;

namespace Selnoren.Droid.Shared.Converters
{
    public class MapFilterImageColorConverter : MvxValueConverter<bool, ColorStateList>
    {
        protected override ColorStateList Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value)
            {
                return ColorStateList.ValueOf(Color.Black);
            }

            return ColorStateList.ValueOf(Color.White);
        }
    }
}
