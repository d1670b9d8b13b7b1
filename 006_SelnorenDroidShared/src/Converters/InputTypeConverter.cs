/*
 * Maps the app's InputTypeEnum onto Android keyboard input-type flags, combining a class with
 * variation or number flags.
 */
using Android.Text;

using Selnoren.Core.Enums;

using System;
using System.Globalization;

using Microsoft.Extensions.Logging;

using MvvmCross.Converters;

using Serilog;
using Microsoft.Extensions.Logging.Abstractions;

namespace Selnoren.Droid.Shared.Converters
{
    public class InputTypeConverter : MvxValueConverter<InputTypeEnum, InputTypes>
    {
        protected override InputTypes Convert(InputTypeEnum value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case InputTypeEnum.Decimal:
                    // The signed and decimal flags allow a leading minus and a decimal point, for
                    // example -12.5. Number below allows only signed whole values.
                    return InputTypes.ClassNumber | InputTypes.NumberFlagSigned | InputTypes.NumberFlagDecimal;

                case InputTypeEnum.Number:
                    return InputTypes.ClassNumber | InputTypes.NumberFlagSigned;

                case InputTypeEnum.UserName:
                    return InputTypes.ClassText | InputTypes.TextVariationPersonName;

                case InputTypeEnum.Email:
                    return InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
            }

            // Any value without a case falls back to plain text input.
            return InputTypes.ClassText;
        }
    }
}
