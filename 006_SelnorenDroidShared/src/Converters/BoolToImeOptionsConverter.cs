/*
 * MvvmCross value converter that picks the soft keyboard's action button from a bool: false yields
 * ImeAction.Next, true yields ImeAction.Done.
 */
using Android.Views.InputMethods;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Selnoren.Droid.Shared.Converters
{
    public class BoolToImeOptionsConverter : MvxValueConverter<bool, ImeAction>
    {
        protected override ImeAction Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value)
            {
                return ImeAction.Next;
            }

            return ImeAction.Done;
        }
    }
}
