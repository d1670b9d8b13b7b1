/*
 * Wraps the bound string in a Spanny with an UnderlineSpan covering the whole text, so a TextView
 * shows it underlined.
 */
using Android.Text.Style;

using System;
using System.Globalization;

using Microsoft.Extensions.Logging;

using MvvmCross.Converters;

using Serilog;
using Microsoft.Extensions.Logging.Abstractions;

using Xamarin.Spanny;

namespace Selnoren.Droid.Shared.Converters
{
    public class UnderlineConverter : MvxValueConverter<string, Spanny>
    {
        protected override Spanny Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            return new Spanny(value, new UnderlineSpan());
        }
    }
}
