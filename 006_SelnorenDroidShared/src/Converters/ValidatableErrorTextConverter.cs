/*
 * Reduces a list of validation messages to the single text shown as a field error. The result is
 * the first message, or null when the list is null or empty, so the target gets no error text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Android.Text;

using Microsoft.Extensions.Logging;

using MvvmCross.Converters;

using Serilog;
using Microsoft.Extensions.Logging.Abstractions;

namespace Selnoren.Droid.Shared.Converters
{
    public class ValidatableErrorTextConverter : MvxValueConverter<List<string>, string>
    {
        protected override string Convert(List<string> value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || !value.Any())
            {
                return null;
            }

            return value.FirstOrDefault();
        }
    }
}
