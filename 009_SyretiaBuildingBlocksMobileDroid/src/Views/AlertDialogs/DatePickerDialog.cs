/*
 * AppCompat alert dialog that embeds a DatePicker inflated from a layout resource and reports the
 * chosen date through a callback when the positive button is pressed. The dialog is its own click
 * listener for both buttons, and any button click dismisses it.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using System;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.AlertDialogs
{
    public class DatePickerDialog : AlertDialog, IDialogInterfaceOnClickListener
    {
        private Action<DateTime> _dateSelected;
        private DatePicker _picker;

        /// <summary>
        /// Constructor the Xamarin runtime uses when it wraps an existing Java instance.
        /// </summary>
        public DatePickerDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DatePickerDialog(Context context, DateTime curDate, Action<DateTime> dateSelected, int themeResId = 0, string title = null, string description = null, string okText = null, string cancelText = null, bool canCancel = true) : base(context, themeResId)
        {
            // DateTime.MinValue, the default for an unset date, is replaced by the current time.
            curDate = curDate == DateTime.MinValue ? DateTime.Now : curDate;
            _dateSelected = dateSelected;
            SetTitle(title);
            SetButton((int)DialogButtonType.Positive, okText ?? context.GetText(Android.Resource.String.Ok), this);
            // Without a negative button, and with touch-outside and cancel turned off, the user
            // can only close the dialog through the positive button.
            if (canCancel)
            {
                SetButton((int)DialogButtonType.Negative, cancelText ?? context.GetText(Android.Resource.String.Cancel), this);
            }
            this.SetCanceledOnTouchOutside(canCancel);
            this.SetCancelable(canCancel);
            View view = LayoutInflater.Inflate(Resource.Layout.buildingblock_datepicker, null);
            _picker = view.FindViewById<DatePicker>(Resource.Id.dpPicker);
            var tvDescription = view.FindViewById<TextView>(Resource.Id.tvDescription);
            tvDescription.Text = description;

            // DatePicker months are zero-based while DateTime months start at 1, so March (3) is
            // passed as 2.
            _picker.UpdateDate(curDate.Year, curDate.Month - 1, curDate.Day);
            SetView(view);
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            if (which == (int)DialogButtonType.Positive)
            {
                // The picked calendar date is combined with the current hour, minute and second;
                // milliseconds are dropped.
                DateTime time = DateTime.Now;
                _dateSelected(new DateTime(_picker.DateTime.Year, _picker.DateTime.Month, _picker.DateTime.Day, time.Hour, time.Minute, time.Second));
            }
            // Runs after either button, so the dialog closes even when no date is reported.
            this.Dismiss();
        }
    }
}
