/*
 * A linear layout that Android can create from layout XML under its registered Java name; it
 * passes its arguments to the MvvmCross base and exposes the adapter through the base property.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.BindableLinearLayout
{
    [Register("Syterel.BindableLinearLayout")]
    public class BindableLinearLayout : MvxLinearLayout
    {
        public BindableLinearLayout(Context context, IAttributeSet attrs)
           : base(context, attrs)
        {
        }

        public BindableLinearLayout(Context context, IAttributeSet attrs, BindableLinearLayoutAdapter adapter)
            : base(context, attrs, adapter)
        {
        }

        /// <summary>
        /// Used by the Android runtime when it wraps an existing Java object rather than
        /// constructing a new one.
        /// </summary>
        protected BindableLinearLayout(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        { }

        /// <summary>
        /// Hides the inherited member with `new`, but reads and writes the same base value, so both
        /// names refer to one adapter.
        /// </summary>
        public new IMvxAdapterWithChangedEvent Adapter
        {
            get => base.Adapter;
            set => base.Adapter = value;
        }
    }
}
