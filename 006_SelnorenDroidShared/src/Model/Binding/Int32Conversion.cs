using System;
using System.Globalization;

using MvvmCross.Converters;

namespace Selnoren.Droid.Shared.Model.Binding
{
    /// <summary>
    /// Converts a bound bool to an Int32: true gives 1, false gives 0.
    /// </summary>
    public class Int32Conversion : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToInt32(value);
        }
    }
}
