/*
 * Padded text field with a rounded border that turns red while HasError is true and grows thicker
 * while the field has focus. The field registers itself as its own focus listener. On each focus
 * change it reassigns HasError, so the current border is redrawn with the new stroke width.
 */
using System;
using Android.Views;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.Helpers;

namespace Selnoren.Droid.Shared.Views.Components
{
    [Register("Selnoren.ErrorBorderEditText")]
    public class ErrorBorderEditText : EditText, View.IOnFocusChangeListener
    {
        private const int Radius = 6;
        private const int StrokeWidth = 3;
        /// <summary>
        /// Stroke widths for the unfocused and focused border; SetNormal and SetError pick one from
        /// HasFocus at the moment they run.
        /// </summary>
        private const int StrokeWidthFocused = 6;
        private bool _hasError;

        public ErrorBorderEditText(Context context) : this(context, null) { }
        public ErrorBorderEditText(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public ErrorBorderEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        /// <summary>
        /// Built from an existing Java object, this path skips Initialize, so no padding, listener
        /// or border is set.
        /// </summary>
        protected ErrorBorderEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        private void Initialize()
        {
            var paddingSize = (int)Context.ConvertToPx(10);
            SetPadding(paddingSize, paddingSize, paddingSize, paddingSize);
            // Replacing OnFocusChangeListener from outside stops the border from following focus.
            OnFocusChangeListener = this;
            SetNormal();
        }

        public void SetNormal()
        {
            Background = ViewHelper.GetRoundedDrawable(Color.White, Radius, Radius, Radius, Radius, Context.GetColorCompat(Resource.Color.lineBreakColor), HasFocus ? StrokeWidthFocused : StrokeWidth);
        }

        public void SetError()
        {
            Background = ViewHelper.GetRoundedDrawable(Color.White, Radius, Radius, Radius, Radius, "#FF0000".ToColor(), HasFocus ? StrokeWidthFocused : StrokeWidth);
        }

        public bool HasError
        {
            get { return _hasError; }
            set
            {
                _hasError = value;
                if (value)
                {
                    SetError();
                }
                else
                {
                    SetNormal();
                }
            }
        }

        public void OnFocusChange(View? v, bool hasFocus)
        {
            HasError = HasError;
        }
    }
}
