/*
 * Gives MvvmCross bindings a typed way to name a TextView's TextSize target; the method only
 * returns that property name.
 */
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Android.Widget;

namespace Selnoren.Droid.Shared.Bindings
{
#pragma warning disable SA1649 // File name should match first type name
    public static class TextViewTextSizeBindingExtension
#pragma warning restore SA1649 // File name should match first type name
    {
        public static string BindTextSize(this TextView view)
        {
            return "TextSize";
        }
    }
}
