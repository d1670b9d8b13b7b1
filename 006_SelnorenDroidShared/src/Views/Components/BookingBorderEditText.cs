/*
 * A read-only text field whose rounded border shows one of three states: active, inactive or
 * disabled. IsActive stores the wanted state and redraws. The Enabled override redraws on every
 * change. While the field is disabled, both SetActive and SetInactive fall back to the disabled
 * look, so the stored IsActive value returns once the field is enabled again.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.Helpers;

namespace Selnoren.Droid.Shared.Views.Components
{
    [Register("Selnoren.BookingBorderEditText")]
    public class BookingBorderEditText : EditText
    {
        private const int Radius = 6;
        private const int StrokeWidth = 6;
        private bool _isActive;

        public BookingBorderEditText(Context context) : this(context, null) { }
        public BookingBorderEditText(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public BookingBorderEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        /// <summary>
        /// Built from an existing Java object, this path skips Initialize, so no border or focus
        /// settings are applied here.
        /// </summary>
        protected BookingBorderEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        private void Initialize()
        {
            // Touch and keyboard focus are switched off and the cursor is hidden, so the user
            // cannot type into the field directly.
            Clickable = Focusable = FocusableInTouchMode = false;
            SetCursorVisible(false);
            SetInactive();
        }

        public void SetActive()
        {
            if (!Enabled)
            {
                SetDisabled();
                return;
            }

            Background = ViewHelper.GetRoundedDrawable(Color.White, Radius, Radius, Radius, Radius, "#5897FB".ToColor(), StrokeWidth);
        }

        public void SetInactive()
        {
            if (!Enabled)
            {
                SetDisabled();
                return;
            }

            Background = ViewHelper.GetRoundedDrawable(Color.White, Radius, Radius, Radius, Radius, "#D0D0D0".ToColor(), StrokeWidth);
        }

        /// <summary>
        /// Draws the disabled colours regardless of Enabled, so a direct call overrides the active
        /// or inactive border until one of the other setters runs.
        /// </summary>
        public void SetDisabled()
        {
            Background = ViewHelper.GetRoundedDrawable(Context.GetColorCompat(Resource.Color.buttonDisabledColor), Radius, Radius, Radius, Radius, Context.GetColorCompat(Resource.Color.lineBreakColor), StrokeWidth);
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                // The value is kept even while the field is disabled, which lets the Enabled
                // setter restore it later.
                _isActive = value;
                if (value)
                {
                    SetActive();
                }
                else
                {
                    SetInactive();
                }
            }
        }

        /// <summary>
        /// base.Enabled changes before the border is redrawn, so SetActive and SetInactive read
        /// the new value.
        /// </summary>
        public override bool Enabled
        {
            get => base.Enabled;
            set
            {
                base.Enabled = value;
                if (value)
                {
                    if (IsActive)
                    {
                        SetActive();
                    }
                    else
                    {
                        SetInactive();
                    }
                }
                else
                {
                    SetDisabled();
                }
            }
        }
    }
}
