/*
 * Parses a bound HTML string into styled text for a TextView.
 */
using Android.OS;
using Android.Text;

using System;
using System.Globalization;

using Microsoft.Extensions.Logging;

using MvvmCross.Converters;

using Serilog;
using Microsoft.Extensions.Logging.Abstractions;

namespace Selnoren.Droid.Shared.Converters
{
    public class HtmlTextConverter : MvxValueConverter<string, ISpanned>
    {
        protected override ISpanned Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // The overload that takes flags exists from API level 24. Legacy mode separates block
            // elements as the older single-argument call does.
            if ((int)Build.VERSION.SdkInt >= 24)
            {
                return Html.FromHtml(value, FromHtmlOptions.ModeLegacy);
            }
            else
            {
                return Html.FromHtml(value);
            }
        }
    }
}
