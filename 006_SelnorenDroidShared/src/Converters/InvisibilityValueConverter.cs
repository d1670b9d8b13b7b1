/*
 * Turns a boolean into view visibility. True shows the view; false makes it Invisible, which hides
 * it but, unlike Gone, keeps its space in the layout.
 */
using System;
using System.Globalization;

using Android.Views;

using Microsoft.Extensions.Logging;

using MvvmCross.Converters;

using Serilog;

using Microsoft.Extensions.Logging.Abstractions;

namespace Selnoren.Droid.Shared.Converters
{
    public class InvisibilityValueConverter : MvxValueConverter<bool, ViewStates>
    {
        protected override ViewStates Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value)
                return ViewStates.Invisible;

            else
                return ViewStates.Visible;

        }
    }
}
