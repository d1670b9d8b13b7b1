/*
 * Builds a tappable picker field that shows its value in a read-only label with a drop-down arrow
 * and an optional error line underneath. A tap on the control or its label opens an AlertDialog.
 * The dialog lists the items through a PickerViewAdapter, which is built from ItemsSource on first
 * use. Picking a row runs SelectedCommand with the matching item and closes the dialog. Every
 * styling property stores its value and calls UpdateView, which recolours the border, label and
 * arrow from the error state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.Helpers;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.PickerView {
    /// <summary>
    /// Register exposes the class to Java under this name, which is the tag layouts use for it.
    /// </summary>
    [Register("Syterel.PickerView")]
    public class PickerView : RelativeLayout, IDialogInterfaceOnClickListener {
        public EditText Label { get; private set; }
        public TextView ErrorLabel { get; private set; }
        public ImageView Image { get; private set; }
        /// <summary>
        /// Run with the chosen item when a dialog row is tapped; the cancel button never runs it.
        /// </summary>
        public ICommand SelectedCommand { get; set; }
        /// <summary>
        /// Created from ItemsSource on the first tap if still null; an adapter assigned here is
        /// used instead.
        /// </summary>
        public PickerViewAdapter Adapter { get; set; }

        private IEnumerable<object> _itemsSource;
        /// <summary>
        /// Refreshes an existing adapter in place; before the first tap there is no adapter, so the
        /// list is only read when HandleClick builds one.
        /// </summary>
        public IEnumerable<object> ItemsSource {
            get => _itemsSource;
            set {
                _itemsSource = value;
                Adapter?.Clear();
                if (_itemsSource != null) {
                    Adapter?.AddAll(_itemsSource.ToList());
                }
            }
        }
        
        private bool _hasError;
        private bool _isRounded;

        private Color _borderColor;
        private Color _errorColor;
        private Color _textColor;
        private Color _hintColor;

        private string _errorText;

        public bool IsRounded {
            get => _isRounded;
            set {
                _isRounded = value;
                UpdateView();
            }
        }
        
        public Color BorderColor {
            get => _borderColor;
            set {
                _borderColor = value;
                UpdateView();
            }
        }
        
        public Color ErrorColor {
            get => _errorColor;
            set {
                _errorColor = value;
                UpdateView();
            }
        }
        
        public Color TextColor {
            get => _textColor;
            set {
                _textColor = value;
                UpdateView();
            }
        }
        
        public Color HintColor {
            get => _hintColor;
            set {
                _hintColor = value;
                UpdateView();
            }
        }

        public bool HasError {
            get => _hasError;
            set {
                _hasError = value;
                UpdateView();
            }
        }

        /// <summary>
        /// A non-empty message also sets HasError, which switches the border and text colours to
        /// ErrorColor; null or empty clears the error state.
        /// </summary>
        public string ErrorText {
            get => _errorText;
            set {
                _errorText = value;
                HasError = !string.IsNullOrEmpty(_errorText);
                UpdateView();
            }
        }
        
        /// <summary>
        /// Read each time a dialog is built, so a change takes effect on the next tap.
        /// </summary>
        public string CancelLabel { get; set; } = "Cancel";

        public PickerView(Context context, IAttributeSet attrs) : base(context, attrs) {
            Initialize(attrs);
        }

        public PickerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {
            Initialize(attrs);
        }

        /// <summary>
        /// Attribute values go straight into the fields rather than through the properties, so the
        /// single UpdateView at the end applies them once all child views exist. A failure while
        /// reading attributes falls back to the colour resources and a rounded border.
        /// </summary>
        private void Initialize(IAttributeSet attrs) {
            try {
                TypedArray a = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.PickerView, 0, 0);
                _borderColor = a.GetColor(Resource.Styleable.PickerView_borderColor, Context.GetColorCompat(Resource.Color.pickerViewBorder));
                _errorColor = a.GetColor(Resource.Styleable.PickerView_errorColor, Context.GetColorCompat(Resource.Color.pickerViewError));
                _textColor = a.GetColor(Resource.Styleable.PickerView_textColor, Context.GetColorCompat(Resource.Color.pickerViewText));
                _hintColor = a.GetColor(Resource.Styleable.PickerView_hintColor, Context.GetColorCompat(Resource.Color.pickerViewHint));
                _isRounded = a.GetBoolean(Resource.Styleable.PickerView_isRounded, true);
                a.Recycle();
            }
            catch (Exception e) {
                _borderColor = Context.GetColorCompat(Resource.Color.pickerViewBorder);
                _errorColor = Context.GetColorCompat(Resource.Color.pickerViewError);
                _textColor = Context.GetColorCompat(Resource.Color.pickerViewText);
                _hintColor = Context.GetColorCompat(Resource.Color.pickerViewHint);
                _isRounded = true;
                BuildingBlockExceptionHandler.Instance.LogException(this, e);
            }

            // Tapping anywhere on the control opens the picker dialog.
            Click += (s, e) => {
                HandleClick();
            };

            // A start padding of 10 dp, converted to pixels, keeps the text off the left border.
            this.SetPadding((int) Context.ConvertToPx(10, ComplexUnitType.Dip), 0, 0, 0);
            
            // The label cannot take focus, accept typing or show a cursor, so it only displays the
            // current value and hint; long text is cut off with an ellipsis.
            Label = new AppCompatEditText(Context) {LayoutParameters = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent), Background = null, Clickable = false, 
                FocusableInTouchMode = false, Focusable = false, InputType = InputTypes.TextFlagNoSuggestions, Ellipsize = TextUtils.TruncateAt.End};
            // The label gets its own handler so that taps on the text also open the dialog.
            Label.Click += (s, e) => {
                HandleClick();
            };
            Label.SetCursorVisible(false);
            // Generated ids are needed because the relative layout rules below refer to the label
            // and the image by id.
            Label.Id = View.GenerateViewId();

            Image = new AppCompatImageView(Context) {LayoutParameters = new LayoutParams((int) Context.ConvertToPx(30, ComplexUnitType.Dip), (int) Context.ConvertToPx(30, ComplexUnitType.Dip)), Clickable = false};
            Image.SetImageResource(Resource.Drawable.buildingblock_ic_arrow_drop_down_black);
            Image.Id = View.GenerateViewId();

            ErrorLabel = new AppCompatTextView(Context){LayoutParameters = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent)};
            ErrorLabel.SetTextSize(ComplexUnitType.Dip, 12);
            ErrorLabel.SetTextColor(Color.Red);
            
            (Label.LayoutParameters as LayoutParams)?.AddRule(LayoutRules.LeftOf, Image.Id);
            (Label.LayoutParameters as LayoutParams)?.AddRule(LayoutRules.AlignParentStart);
            // The label's rules let it span from the start edge up to the arrow image, which sits
            // at the end, centred vertically.
            AddView(Label);

            (Image.LayoutParameters as LayoutParams)?.AddRule(LayoutRules.AlignParentEnd);
            (Image.LayoutParameters as LayoutParams)?.AddRule(LayoutRules.CenterVertical);
            AddView(Image);

            (ErrorLabel.LayoutParameters as MarginLayoutParams).MarginStart = 16;
            (ErrorLabel.LayoutParameters as LayoutParams)?.AddRule(LayoutRules.Below, Label.Id);
            (ErrorLabel.LayoutParameters as LayoutParams)?.AddRule(LayoutRules.AlignParentStart);
            // The error line sits under the label with a start margin of 16 px and is hidden while
            // there is no error text.
            AddView(ErrorLabel);
            
            UpdateView();
        }

        /// <summary>
        /// Builds a new dialog on every tap but reuses one adapter. Row 0 is always shown as
        /// checked, whatever was picked before. This view handles both row taps and the cancel
        /// button through OnClick.
        /// </summary>
        private void HandleClick() {
            if (Adapter == null) {
                Adapter = new PickerViewAdapter(Context, Android.Resource.Layout.SimpleListItem1, ItemsSource?.ToList());
            }
            AlertDialog alert = new AlertDialog.Builder(Context).SetSingleChoiceItems(Adapter, 0, this).SetNegativeButton(CancelLabel, this).Create();
            alert.SetCancelable(true);
            alert.SetCanceledOnTouchOutside(true);
            alert.Show(); 
        }

        /// <summary>
        /// Recomputes the colours from the current state, with HasError choosing between ErrorColor
        /// and the normal border, hint and text colours. The null checks skip child views that have
        /// not been created.
        /// </summary>
        private void UpdateView() {
            if (Image != null && Image.Drawable != null) {
                if (HasError) {
                    Image.SetImageDrawable(ViewHelper.GetTintDrawable(Image.Drawable, HasError ? ErrorColor : TextColor, true));
                }
            }
            
            if (IsRounded) {
                // Example: with HasError and IsRounded both true, the background gets a white
                // fill, a border of width 1 in ErrorColor and a corner radius of 8.
                this.SetRoundedRippleBackground(Color.White, HasError ? ErrorColor : BorderColor, 1, 8f);
            } else {
                this.SetRippleRectangularBackground(Color.White, HasError ? ErrorColor : BorderColor, 1);
            }
            
            if (Label != null) {
                Label.SetHintTextColor(ColorStateList.ValueOf(HasError ? ErrorColor : HintColor));
                
                Label.SetTextColor(ColorStateList.ValueOf(HasError ? ErrorColor : TextColor));
            }

            if (ErrorLabel != null) {
                ErrorLabel.Text = ErrorText;
                // Gone rather than invisible, so an empty error line takes no space under the
                // field.
                ErrorLabel.Visibility = string.IsNullOrEmpty(ErrorText) ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        /// <summary>
        /// A row tap passes the row index, while the cancel button passes a negative value and only
        /// closes the dialog. The item is looked up by position in ItemsSource. Any exception from
        /// the lookup or the command is dropped, and the dialog is dismissed in every case.
        /// </summary>
        public void OnClick(IDialogInterface dialog, int which) {
            try {
                if (which < 0) {
                    return;
                }

                SelectedCommand?.Execute(ItemsSource.ElementAt(which));
            }
            catch (Exception) {
                //ignore
            }
            finally {
                dialog.Dismiss();    
            }
        }
    }
}
