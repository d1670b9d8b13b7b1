/*
 * Provides a PIN entry built from single-digit numeric EditText fields laid out in a wrapping
 * FlexboxLayout, with an error TextView below it. Each field's Tag holds its index in Inputs. That
 * index drives the focus movement: typing a digit moves focus to the next field, and backspace in
 * an empty field clears and focuses the previous one. A paste spreads a digit string across all
 * the fields. When the last field receives a digit and every field is non-empty, AllFieldsFilled
 * is invoked. HasError restyles every field and shows or hides the error text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Google.Android.Flexbox;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Exception = System.Exception;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Inputs
{
    [Register("Syterel.PinCodeView")]
    public class PinCodeView : LinearLayout, View.IOnKeyListener
    {
        /// <summary>
        /// Set when Delete goes down on a field holding one character. The key-up of that same
        /// press then only clears the flag and does not also jump back to the previous field.
        /// </summary>
        private bool _isDeleting;
        private bool _hasError;
        private string _errorMessage;
        private Android.Content.ClipboardManager _clipboardManager;

        private TextView _errorTextView;

        /// <summary>
        /// Invoked only from the last field's text change, so filling the fields out of order does
        /// not fire it until the last field is typed into or pasted.
        /// </summary>
        public Action AllFieldsFilled { get; set; }

        public int NumberOfDigits { get; set; }

        public bool FillWidth { get; set; }

        /// <summary>
        /// In this pattern each 'x' becomes an input field and any other character becomes a
        /// separator bar. For example, "xxx-xxx" gives six fields with one bar between them. When a
        /// pattern is set, NumberOfDigits is ignored.
        /// </summary>
        public string SeperatorPattern { get; set; }

        public bool IsPassword { get; set; }

        public int InputHeight { get; set; }

        public int InputWidth { get; set; }

        public float TextSize { get; set; }

        public Drawable InputBackgroundDrawable { get; set; }

        public Drawable InputErrorBackgroundDrawable { get; set; }

        public Typeface InputTypeface { get; set; }

        public Color InputTextColor { get; set; }

        public Color InputErrorTextColor { get; set; }

        public Drawable InputCursorDrawable { get; set; }

        public ColorStateList InputLineColor { get; set; }

        public Color InputLineErrorColor { get; set; }

        /// <summary>
        /// Setting this restyles the existing fields at once; fields created later by BuildView
        /// start in the normal style.
        /// </summary>
        public bool HasError
        {
            get => _hasError;
            set
            {
                _hasError = value;
                SetError();
            }
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                _errorMessage = value;

                if (_errorTextView != null)
                {
                    _errorTextView.Text = ErrorMessage;
                }
            }
        }

        /// <summary>
        /// The list order matches each field's Tag, so Inputs[tag] is the field with that tag.
        /// </summary>
        public List<EditText> Inputs { get; private set; } = new List<EditText>();

        public PinCodeView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(attrs);
        }

        public PinCodeView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(attrs);
        }

        #region Private Methods

        /// <summary>
        /// Reads the XML attributes, using defaults of 6 digits, fields 40 wide and 50 high, text
        /// size 12 (sizes converted by Context.ConvertToPx), black text and a red error line. It
        /// then builds the fields immediately.
        /// </summary>
        private void Initialize(IAttributeSet attrs)
        {
            Orientation = Orientation.Vertical;

            _clipboardManager = (Android.Content.ClipboardManager) Context?.GetSystemService(Context.ClipboardService);

            var attributes = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.PinCodeView, 0, 0);
            NumberOfDigits = attributes.GetInteger(Resource.Styleable.PinCodeView_numberOfDigits, 6);
            IsPassword = attributes.GetBoolean(Resource.Styleable.PinCodeView_isPassword, false);
            FillWidth = attributes.GetBoolean(Resource.Styleable.PinCodeView_fillWidth, false);
            FillWidth = attributes.GetBoolean(Resource.Styleable.PinCodeView_fillWidth, false);
            InputHeight = (int) attributes.GetDimension(Resource.Styleable.PinCodeView_height, Context.ConvertToPx(50));
            InputWidth = (int) attributes.GetDimension(Resource.Styleable.PinCodeView_width, Context.ConvertToPx(40));
            TextSize = attributes.GetDimension(Resource.Styleable.PinCodeView_inputTextSize, Context.ConvertToPx(12));
            InputTypeface = attributes.GetFont(Resource.Styleable.PinCodeView_inputTypeface);
            InputTextColor = attributes.GetColor(Resource.Styleable.PinCodeView_inputTextColor, (int) Color.Black);
            InputErrorTextColor = attributes.GetColor(Resource.Styleable.PinCodeView_inputErrorTextColor, (int) Color.Black);
            InputBackgroundDrawable = attributes.GetDrawable(Resource.Styleable.PinCodeView_inputBackground) ??
                                      Context.GetDrawableCompat(Resource.Drawable.buildingblock_pincodeview_bg);
            InputErrorBackgroundDrawable = attributes.GetDrawable(Resource.Styleable.PinCodeView_inputErrorBackground) ??
                                           Context.GetDrawableCompat(Resource.Drawable.buildingblock_pincodeview_error_bg);
            InputCursorDrawable = attributes.GetDrawable(Resource.Styleable.PinCodeView_inputCursorDrawable) ??
                                  Context.GetDrawableCompat(Resource.Drawable.buildingblock_pincodeview_cursor);
            SeperatorPattern = attributes.GetString(Resource.Styleable.PinCodeView_seperatorPattern);
            InputLineColor = attributes.GetColorStateList(Resource.Styleable.PinCodeView_inputLineColor);
            InputLineErrorColor = attributes.GetColor(Resource.Styleable.PinCodeView_inputLineErrorColor, (int) Color.Red);
            attributes.Recycle();

            BuildView();
        }

        /// <summary>
        /// Can be called again after the properties change: it removes all child views and empties
        /// Inputs before creating new fields, a new separator set and a new error view.
        /// </summary>
        public void BuildView()
        {
            RemoveAllViews();
            Inputs.Clear();

            var horizontalGap = (int) Context.ConvertToPx(5);
            var separatorHeight = (int) Context.ConvertToPx(2);
            var separatorWidth = (int) Context.ConvertToPx(10);

            var flexboxLayout = new FlexboxLayout(Context)
            {
                LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent),
                FlexDirection = FlexDirection.Row,
                FlexWrap = FlexWrap.Wrap,
                JustifyContent = JustifyContent.SpaceBetween
            };

            if (string.IsNullOrWhiteSpace(SeperatorPattern))
            {
                for (var i = 0; i < NumberOfDigits; i++)
                {
                    // The last field gets no right margin, so the row ends flush.
                    var view = CreateView(i, IsPassword, InputWidth, InputHeight, 0, i + 1 == NumberOfDigits ? 0 : horizontalGap);
                    Inputs.Add(view);
                    flexboxLayout.AddView(view);
                }
            }
            else
            {
                var index = 0;
                for (var i = 0; i < SeperatorPattern.Length; i++)
                {
                    var c = SeperatorPattern[i];
                    switch (c)
                    {
                        case 'x':
                            // A zero right margin is used only when this 'x' is the final
                            // character of the pattern. An 'x' followed by a separator keeps the
                            // gap, which sits between the field and the bar.
                            var view = CreateView(index, IsPassword, InputWidth, InputHeight, 0, i + 1 == SeperatorPattern.Length ? 0 : horizontalGap);
                            Inputs.Add(view);
                            flexboxLayout.AddView(view);
                            index++;
                            break;
                        default:
                            // Separators can't take focus or clicks, so only the input fields join
                            // the focus chain.
                            var seperator = new View(Context)
                            {
                                LayoutParameters = new FlexboxLayout.LayoutParams(separatorWidth, separatorHeight)
                                {
                                    RightMargin = horizontalGap,
                                    AlignSelf = AlignSelf.Center
                                },
                                Focusable = false,
                                Clickable = false,
                                FocusableInTouchMode = false
                            };
                            seperator.SetBackgroundColor(Context.GetColorCompat(Resource.Color.buildingblock_pinCodeViewSeperator));
                            flexboxLayout.AddView(seperator);
                            break;
                    }
                }
            }

            AddView(flexboxLayout);

            AddErrorView();

            RequestLayout();
        }


        /// <summary>
        /// This handler returns false in most cases so that the EditText still performs the delete
        /// itself. For example, Delete on a field holding "5" sets _isDeleting on key-down, the
        /// field empties, and the key-up only resets the flag, so focus stays. A second Delete on
        /// the now-empty field reaches the key-up branch with the flag clear, so the previous field
        /// is cleared and focused. The event is consumed only in that case.
        /// </summary>
        public bool OnKey(View v, [GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (v is PinEditText field && field.Text?.Length == 1 && e.Action == KeyEventActions.Down && keyCode == Keycode.Del)
            {
                _isDeleting = true;
                return false;
            }

            if (e.Action != KeyEventActions.Up || keyCode != Keycode.Del)
            {
                return false;
            }

            // Tag 0 is excluded because the first field has no previous field.
            if (v is PinEditText field2 && field2.Text?.Length == 0 && (int) v.Tag > 0 && !_isDeleting)
            {
                Inputs[(int) v.Tag - 1].Text = string.Empty;
                Inputs[(int) v.Tag - 1].RequestFocus();
                _isDeleting = false;

                return true;
            }

            _isDeleting = false;
            return false;
        }

        private void AddErrorView()
        {
            _errorTextView = new TextView(Context);
            _errorTextView.SetTextAppearance(Resource.Style.TextAppearance_Design_Error);
            _errorTextView.SetPadding(0, (int) Context.ConvertToPx(5), 0, 0);

            AddView(_errorTextView);
        }

        /// <summary>
        /// Expects BuildView to have created _errorTextView. With no line colour set, each field
        /// gets its own mutated copy of the background drawable, so the fields don't share drawable
        /// state. With a line colour set, only the background tint is switched.
        /// </summary>
        private void SetError()
        {
            foreach (var item in Inputs)
            {
                if (InputLineColor == null)
                {
                    item.Background = HasError ? InputErrorBackgroundDrawable.GetConstantState().NewDrawable().Mutate() : InputBackgroundDrawable.GetConstantState().NewDrawable().Mutate();
                }
                else
                {
                    item.BackgroundTintList = HasError ? ColorStateList.ValueOf(InputLineErrorColor) : InputLineColor;
                }

                item.SetTextColor(HasError ? InputErrorTextColor : InputTextColor);
            }

            _errorTextView.Text = ErrorMessage;
            _errorTextView.Visibility = HasError ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Each field is created with a themed context, so the text style resource applies to it.
        /// </summary>
        private EditText CreateView(int tag, bool isPassword, int width, int height, int leftMargin = 0, int rightMargin = 0)
        {
            var txtCode = new PinEditText(new ContextThemeWrapper(Context, Resource.Style.BuildingBlockPinCodeTextStyle), null, 0)
            {
                Tag = tag
            };

            FlexboxLayout.LayoutParams layoutParams;

            if (!FillWidth)
            {
                layoutParams = new FlexboxLayout.LayoutParams(width, height)
                {
                    RightMargin = rightMargin,
                    LeftMargin = leftMargin
                };
            }
            else
            {
                // With FillWidth, every field starts at width 0 and grows equally, so the fields
                // share the row width and InputWidth is not used.
                layoutParams = new FlexboxLayout.LayoutParams(0, height)
                {
                    RightMargin = rightMargin,
                    LeftMargin = leftMargin,
                    FlexGrow = 1
                };
            }

            txtCode.LayoutParameters = layoutParams;
            txtCode.TextSize = TextSize;
            // Only numeric input is allowed; with IsPassword, the number variation and the
            // transformation mask the digit.
            txtCode.InputType = isPassword ? InputTypes.ClassNumber | InputTypes.NumberVariationPassword : InputTypes.ClassNumber;
            txtCode.TransformationMethod = isPassword ? (ITransformationMethod) PasswordTransformationMethod.Instance : SingleLineTransformationMethod.Instance;

            if (InputLineColor == null)
            {
                txtCode.Background = InputBackgroundDrawable.GetConstantState().NewDrawable().Mutate();
            }
            else
            {
                txtCode.BackgroundTintList = InputLineColor;
            }

            // The same cursor drawable instance is given to every field.
            txtCode.TextCursorDrawable = InputCursorDrawable;
            txtCode.SetTextColor(InputTextColor);

            if (InputTypeface != null)
            {
                txtCode.SetTypeface(InputTypeface, TypefaceStyle.Normal);
            }

            txtCode.SetOnKeyListener(this);
            txtCode.AfterTextChanged += Txt_code_TextChanged;
            txtCode.PasteAction = PasteAction;

            return txtCode;
        }

        /// <summary>
        /// An empty text means a deletion, so focus is not moved.
        /// </summary>
        private void Txt_code_TextChanged(object sender, AfterTextChangedEventArgs e)
        {
            var txt = (PinEditText) sender;
            if (txt.Text?.Length == 0)
            {
                return;
            }

            var tag = (int) txt.Tag;

            // Any field other than the last passes focus to the next one. The last field hides the
            // keyboard and drops focus, and only then checks whether all fields are filled.
            if (tag < Inputs.Count - 1)
            {
                Inputs[tag + 1].RequestFocus();
            }
            else
            {
                var inputMethodManager = (InputMethodManager) Xamarin.Essentials.Platform.CurrentActivity?.GetSystemService("input_method");
                inputMethodManager?.HideSoftInputFromWindow(Inputs[tag].WindowToken, HideSoftInputFlags.None);
                Inputs[tag].ClearFocus();

                if (Inputs.All(x => !string.IsNullOrEmpty(x.Text)))
                {
                    AllFieldsFilled?.Invoke();
                }
            }
        }

        /// <summary>
        /// Reads the first clipboard item as text, removes every '-' and trims it. The paste is
        /// applied only if the result is all digits and exactly as long as Inputs; for example,
        /// "123-456" with six fields becomes "123456". Each assignment fires the text-changed
        /// handler, so focus walks forward and the last field can raise AllFieldsFilled. Any
        /// exception is swallowed and the fields are left as they were.
        /// </summary>
        private void PasteAction()
        {
            try
            {
                var pasteData = _clipboardManager.PrimaryClip?.GetItemAt(0)?.CoerceToText(Context)?.Replace("-", "").Trim();

                if (pasteData == null)
                {
                    return;
                }

                if (string.IsNullOrWhiteSpace(pasteData) || pasteData.Length != Inputs.Count ||
                    !Regex.IsMatch(pasteData, "^[0-9]*$"))
                {
                    return;
                }

                for (var i = 0; i < Inputs.Count; i++)
                {
                    Inputs[i].Text = pasteData[i].ToString();
                }
            }
            catch (Exception)
            {
                //Clipboard is empty or format is not supported
            }
        }

        #endregion

        /// <summary>
        /// An EditText that keeps its single character selected and reports paste actions from the
        /// context menu to the owning view.
        /// </summary>
        public class PinEditText : EditText
        {
            public Action PasteAction { get; set; }

            public PinEditText(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public PinEditText(Context context) : base(context)
            {
            }

            public PinEditText(Context context, IAttributeSet attrs) : base(context, attrs)
            {
            }

            public PinEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
            {
            }

            /// <summary>
            /// An empty field keeps its cursor at 0; otherwise the first character stays selected,
            /// so typing a new digit replaces the old one instead of adding a second.
            /// </summary>
            protected override void OnSelectionChanged(int selStart, int selEnd)
            {
                if (string.IsNullOrEmpty(Text))
                {
                    SetSelection(0);
                    return;
                }

                SetSelection(0, 1);
            }

            /// <summary>
            /// The base paste runs first and puts the clipboard text into this field. PasteAction
            /// then spreads it across all the fields, and the base result is returned unchanged.
            /// </summary>
            public override bool OnTextContextMenuItem(int id)
            {
                var consumed = base.OnTextContextMenuItem(id);
                switch (id)
                {
                    case Android.Resource.Id.Paste:
                        PasteAction?.Invoke();
                        break;
                }

                return consumed;
            }
        }
    }
}
