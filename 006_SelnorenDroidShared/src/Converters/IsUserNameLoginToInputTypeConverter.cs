/*
 * Chooses a text field's keyboard type from a flag. False gives an email-address text field and
 * true gives a plain text field. Both results keep the text class; only the variation differs.
 */
using Android.Text;
using System;
using System.Globalization;

using Microsoft.Extensions.Logging;

using MvvmCross.Converters;

using Serilog;
using Microsoft.Extensions.Logging.Abstractions;

namespace Selnoren.Droid.Shared.Converters
{
    public class IsUserNameLoginToInputTypeConverter : MvxValueConverter<bool, InputTypes>
    {
        protected override InputTypes Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value)
            {
                return InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
            }

            return InputTypes.ClassText;
        }
    }
}
