/*
 * Builds spannable text for a location by writing TopLevelName followed directly by Name. No
 * separator or styling is added between the two parts.
 */
using System;
using System.Globalization;

using Microsoft.Extensions.Logging;

using MvvmCross.Converters;
using Selnoren.Apps.Domain.API;

using Xamarin.Spanny;

using Serilog;
using Microsoft.Extensions.Logging.Abstractions;

namespace Selnoren.Droid.Shared.Converters
{
    public class SimpleLocationRegistrationConverter : MvxValueConverter<SimpleLocation, Spanny>
    {

        protected override Spanny Convert(SimpleLocation value, Type targetType, object parameter, CultureInfo culture)
        {
            return new Spanny(value.TopLevelName)
                .Append(value.Name);
        }
    }
}
