/*
 * Spinner that reports every SetSelection call to its item-selected listener.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Selnoren.Droid.Shared.Views.Components
{
    [Register("Selnoren.CustomSpinner")]
    public class CustomSpinner : MvxSpinner
    {
        public CustomSpinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CustomSpinner(Context context, IAttributeSet attrs, IMvxAdapter adapter) : base(context, attrs, adapter) { }
        protected CustomSpinner(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override void SetSelection(int position)
        {
            base.SetSelection(position);
            // Called by hand so listeners also hear about a programmatic selection of the position
            // already selected, which the base spinner does not report.
            OnItemSelectedListener?.OnItemSelected(this, SelectedView, position, SelectedItemId);
        }
    }
}
