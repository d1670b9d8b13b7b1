/*
 * Negates a bound boolean, so true becomes false and false becomes true. This lets a view bind to
 * the opposite of a flag.
 */
using System;
using System.Globalization;

using Microsoft.Extensions.Logging;

using MvvmCross.Converters;

using Serilog;
using Microsoft.Extensions.Logging.Abstractions;

namespace Selnoren.Droid.Shared.Converters
{
    public class InvertBoolConverter : MvxValueConverter<bool, bool>
    {
        protected override bool Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return !value;
        }
    }
}
