// Plain stand-in of the Android host (Mono.Android: Android.Views, Android.Widget): compile-only, never runs here.
using System;
using System.Collections;
using Android.Animation;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    [Flags] public enum GravityFlags { NoGravity = 0, CenterHorizontal = 1, Left = 3, Right = 5, CenterVertical = 16, Center = 17, Top = 48, Bottom = 80, Start = 8388611, End = 8388613 }
    [Flags] public enum SystemUiFlags { Visible = 0, LayoutStable = 256, LayoutHideNavigation = 512, LayoutFullscreen = 1024, LightStatusBar = 8192 }
    [Flags] public enum StatusBarVisibility { Visible = 0, Hidden = 1 }
    [Flags] public enum WindowManagerFlags { LayoutNoLimits = 512, TranslucentStatus = 67108864, DrawsSystemBarBackgrounds = unchecked((int)0x80000000) }
    public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = unchecked((int)0x80000000) }
    public enum KeyEventActions { Down = 0, Up = 1 }
    public enum Keycode { Back = 4, Enter = 66, Del = 67 }

    [Flags] public enum SoftInput { StateHidden = 2, AdjustResize = 16, AdjustPan = 32 }
    [Flags] public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2 }

    public interface IMenu : IJavaObject
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
        void Clear();
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
        IMenuItem SetIcon(int iconRes);
        void SetShowAsAction(ShowAsAction actionEnum);
    }

    public class MenuInflater : Java.Lang.Object { public virtual void Inflate(int menuRes, IMenu menu) { } }

    /// <summary>
    /// Action is fixed at Down and KeyCode at 0 in this stub, whereas Android reports the actual
    /// action and key code of each event.
    /// </summary>
    public class KeyEvent : Java.Lang.Object { public KeyEventActions Action => KeyEventActions.Down; public Keycode KeyCode => 0; }

    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() { }
        public ContextThemeWrapper(Context context, int themeResId) { }
        protected ContextThemeWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public abstract class Window : Java.Lang.Object
    {
        public abstract View DecorView { get; }
        public virtual void AddFlags(WindowManagerFlags flags) { }
        public virtual void ClearFlags(WindowManagerFlags flags) { }
        public virtual void SetSoftInputMode(SoftInput mode) { }
        public abstract void SetStatusBarColor(Color color);
    }

    public abstract class LayoutInflater : Java.Lang.Object
    {
        /// <summary>
        /// Both factories return null in this stub, unlike Android, which returns an inflater for
        /// the context; the Inflate overloads also give null instead of the inflated view.
        /// </summary>
        public static LayoutInflater From(Context context) => null;
        public static LayoutInflater FromContext(Context context) => null;
        public virtual View Inflate(int resource, ViewGroup root) => null;
        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot) => null;
    }

    public sealed class ViewTreeObserver : Java.Lang.Object
    {
        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) { }
        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener victim) { }

        public interface IOnGlobalLayoutListener : IJavaObject { void OnGlobalLayout(); }
    }

    public class ViewPropertyAnimator : Java.Lang.Object
    {
        /// <summary>
        /// Each chained call returns this without storing its value, and Start and Cancel do
        /// nothing, so no property ever animates in this stub.
        /// </summary>
        public ViewPropertyAnimator Alpha(float value) => this;
        public ViewPropertyAnimator Rotation(float value) => this;
        public ViewPropertyAnimator ScaleX(float value) => this;
        public ViewPropertyAnimator ScaleY(float value) => this;
        public ViewPropertyAnimator TranslationY(float value) => this;
        public ViewPropertyAnimator SetDuration(long duration) => this;
        public ViewPropertyAnimator SetInterpolator(ITimeInterpolator interpolator) => this;
        public ViewPropertyAnimator WithEndAction(Java.Lang.IRunnable runnable) => this;
        public void Start() { }
        public void Cancel() { }
    }

    public class View : Java.Lang.Object
    {
        public View(Context context) { }
        public View(Context context, IAttributeSet attrs) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) { }
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Context and Resources are always null here, unlike Android, where a view returns the
        /// context it was built with and that context's resources.
        /// </summary>
        public Context Context => null;
        public Resources Resources => null;
        public virtual int Id { get; set; }
        public virtual Java.Lang.Object Tag { get; set; }
        public virtual ViewStates Visibility { get; set; }
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public virtual Drawable Background { get; set; }
        public virtual ColorStateList BackgroundTintList { get; set; }
        public virtual bool Enabled { get; set; }
        public virtual bool Clickable { get; set; }
        public virtual bool Focusable { get; set; }
        public virtual bool FocusableInTouchMode { get; set; }
        public virtual bool NestedScrollingEnabled { get; set; }
        public virtual float Alpha { get; set; }
        public virtual float ScaleX { get; set; }
        public virtual float ScaleY { get; set; }
        public virtual float TranslationY { get; set; }
        public virtual float Elevation { get; set; }
        public virtual StatusBarVisibility SystemUiVisibility { get; set; }
        /// <summary>
        /// Size, padding and position getters always give 0 in this stub, unlike Android, which
        /// reports the values from the last measure and layout pass.
        /// </summary>
        public int Width => 0;
        public int Height => 0;
        public int MeasuredHeight => 0;
        public virtual int PaddingLeft => 0;
        public virtual int PaddingTop => 0;
        public virtual int PaddingRight => 0;
        public virtual int PaddingBottom => 0;
        public int Top => 0;
        public View RootView => null;
        public ViewTreeObserver ViewTreeObserver => null;
        public IBinder WindowToken => null;

        /// <summary>
        /// These events are declared but never raised in this stub.
        /// </summary>
        public event EventHandler Click;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<ScrollChangeEventArgs> ScrollChange;

        /// <summary>
        /// GenerateViewId always returns 0 here, unlike Android, which hands out a new non-zero id
        /// on each call.
        /// </summary>
        public static int GenerateViewId() => 0;
        /// <summary>
        /// Both lookups return null in this stub, unlike Android, which searches this view and its
        /// descendants for the id.
        /// </summary>
        public View FindViewById(int id) => null;
        public T FindViewById<T>(int id) where T : View => null;
        public virtual void SetBackgroundColor(Color color) { }
        public virtual void SetBackgroundResource(int resid) { }
        public virtual void SetPadding(int left, int top, int right, int bottom) { }
        public virtual void RequestLayout() { }
        public void Invalidate() { }
        /// <summary>
        /// Animate returns null here, unlike Android, which always returns the view's animator, so
        /// chaining on the result throws in this stub.
        /// </summary>
        public ViewPropertyAnimator Animate() => null;
        public float GetX() => 0;
        public void SetX(float x) { }
        public void SetY(float y) { }
        public bool HasFocus => false;
        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { }
        public float GetY() => 0;
        /// <summary>
        /// Post returns false and never runs the action, unlike Android, which queues it on the UI
        /// thread and returns true once it is queued.
        /// </summary>
        public bool Post(Action action) => false;
        public void GetDrawingRect(Rect outRect) { }
        public void GetWindowVisibleDisplayFrame(Rect outRect) { }
        public virtual void SetOnClickListener(IOnClickListener l) { }
        public virtual void SetOnKeyListener(IOnKeyListener l) { }
        /// <summary>
        /// RequestFocus always returns false here and changes no focus state.
        /// </summary>
        public bool RequestFocus() => false;
        public virtual void ClearFocus() { }
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) { }
        public virtual void SetFitsSystemWindows(bool fitSystemWindows) { }
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) { }
        protected virtual void OnDraw(Canvas canvas) { }
        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        protected virtual IParcelable OnSaveInstanceState() => null;
        protected virtual void OnRestoreInstanceState(IParcelable state) { }

        public IOnFocusChangeListener OnFocusChangeListener { get; set; }
        public interface IOnClickListener : IJavaObject { void OnClick(View v); }
        public interface IOnFocusChangeListener : IJavaObject { void OnFocusChange(View v, bool hasFocus); }
        public interface IOnKeyListener : IJavaObject { bool OnKey(View v, [GeneratedEnum] Keycode keyCode, KeyEvent e); }

        public static class MeasureSpec
        {
            /// <summary>
            /// MakeMeasureSpec returns 0 whatever the size and mode, and GetSize returns 0, unlike
            /// Android, which packs the mode into the top two bits and the size into the remaining
            /// bits.
            /// </summary>
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => 0;
            public static int GetSize(int measureSpec) => 0;
        }

        /// <summary>
        /// HasFocus is always false in this stub, whatever focus change took place.
        /// </summary>
        public class FocusChangeEventArgs : EventArgs { public bool HasFocus => false; }
        public class ScrollChangeEventArgs : EventArgs { }
    }

    public interface IViewParent : IJavaObject { }

    public abstract class ViewGroup : View, IViewParent
    {
        protected ViewGroup(Context context) : base(context) { }
        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// ChildCount stays 0 and GetChildAt returns null even after AddView, because AddView
        /// stores nothing in this stub.
        /// </summary>
        public int ChildCount => 0;
        public View GetChildAt(int index) => null;
        public virtual void AddView(View child) { }
        public virtual void AddView(View child, LayoutParams @params) { }
        public virtual void RemoveAllViews() { }
        public void OffsetDescendantRectToMyCoords(View descendant, Rect rect) { }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { }
            public LayoutParams(LayoutParams source) { }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source) { }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public int MarginStart { get; set; }
            public void SetMargins(int left, int top, int right, int bottom) { }
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public enum Orientation { Horizontal = 0, Vertical = 1 }
    public enum LayoutRules { LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignParentBottom = 12, CenterHorizontal = 14, CenterVertical = 15, AlignParentStart = 20, AlignParentEnd = 21 }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual Orientation Orientation { get; set; }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public void AddRule(LayoutRules verb) { }
            public void AddRule(LayoutRules verb, int subject) { }
        }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public string Text { get; set; }
        public virtual Java.Lang.ICharSequence TextFormatted { get; set; }
        public string Hint { get; set; }
        public virtual float TextSize { get; set; }
        public virtual Typeface Typeface { get; set; }
        public virtual GravityFlags Gravity { get; set; }
        public virtual TextUtils.TruncateAt Ellipsize { get; set; }
        public virtual InputTypes InputType { get; set; }
        public virtual ITransformationMethod TransformationMethod { get; set; }
        public virtual Drawable TextCursorDrawable { get; set; }
        public virtual int LineCount => 0;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;
        public virtual Text.Method.IMovementMethod MovementMethod { get; set; }
        public virtual Views.InputMethods.ImeAction ImeOptions { get; set; }
        public virtual void SetMaxLines(int maxLines) { }
        public virtual void SetTextColor(Color color) { }
        public virtual void SetTextColor(ColorStateList colors) { }
        public virtual void SetHintTextColor(ColorStateList colors) { }
        public virtual void SetTextSize(ComplexUnitType unit, float size) { }
        public virtual void SetTypeface(Typeface tf, TypefaceStyle style) { }
        public virtual void SetSingleLine() { }
        public virtual void SetIncludeFontPadding(bool includepad) { }
        public virtual void SetTextAppearance(int resId) { }
        public virtual void SetCursorVisible(bool visible) { }
        public virtual bool OnTextContextMenuItem(int id) => false;
        public virtual bool OnKeyPreIme(Keycode keyCode, KeyEvent e) => false;
        public virtual void OnEditorAction(Views.InputMethods.ImeAction actionCode) { }
        protected virtual void OnSelectionChanged(int selStart, int selEnd) { }

        public class EditorActionEventArgs : EventArgs { public Views.InputMethods.ImeAction ActionId => 0; public bool Handled { get; set; } }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public void SetSelection(int index) { }
        public void SetSelection(int start, int stop) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual Drawable Drawable => null;
        public virtual void SetImageDrawable(Drawable drawable) { }
        public virtual void SetImageResource(int resId) { }
        public virtual ColorStateList ImageTintList { get; set; }
    }

    public class CompoundButton : Button
    {
        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual bool Checked { get; set; }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>
        /// IsChecked is always false here, unlike Android, which reports the new checked state.
        /// </summary>
        public class CheckedChangeEventArgs : EventArgs { public bool IsChecked => false; }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected CheckBox(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class CheckedTextView : TextView
    {
        public CheckedTextView(Context context) : base(context) { }
        public virtual bool Checked { get; set; }
    }

    public class Switch : CompoundButton { public Switch(Context context) : base(context) { } }
    public class HorizontalScrollView : FrameLayout { public HorizontalScrollView(Context context) : base(context) { } }
    public class ProgressBar : View { public ProgressBar(Context context) : base(context) { } }

    public class Toast : Java.Lang.Object
    {
        /// <summary>
        /// MakeText returns null in this stub, so calling Show on its result throws here.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => null;
        public virtual void Show() { }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }
        /// <summary>
        /// DateTime always returns the default value, and UpdateDate ignores its arguments.
        /// </summary>
        public DateTime DateTime => default;
        public virtual void UpdateDate(int year, int month, int dayOfMonth) { }
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public IOnItemSelectedListener OnItemSelectedListener { get; set; }
        /// <summary>
        /// SelectedView is null and SelectedItemId is 0 in this stub, whatever the selection.
        /// </summary>
        public View SelectedView => null;
        public long SelectedItemId => 0;
        public virtual void SetSelection(int position) { }

        public interface IOnItemSelectedListener : IJavaObject
        {
            void OnItemSelected(AdapterView parent, View view, int position, long id);
            void OnNothingSelected(AdapterView parent);
        }
    }

    public class Spinner : AdapterView
    {
        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected Spinner(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public interface IAdapter : IJavaObject { int Count { get; } }
    public interface IListAdapter : IAdapter { }
    public interface ISpinnerAdapter : IAdapter { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        protected BaseAdapter() { }
        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public abstract int Count { get; }
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => null;
        public virtual void NotifyDataSetChanged() { }
    }

    public class ArrayAdapter : BaseAdapter
    {
        public ArrayAdapter(Context context, int textViewResourceId, IList objects) { }
        public Context Context => null;
        /// <summary>
        /// Count is 0 whatever list was passed in, and Clear and AddAll change nothing in this
        /// stub.
        /// </summary>
        public override int Count => 0;
        public override View GetView(int position, View convertView, ViewGroup parent) => null;
        public virtual void Clear() { }
        public virtual void AddAll(ICollection collection) { }
    }
}

namespace Android.Views.InputMethods
{
    [Flags] public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
    public enum ImeAction { None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6 }

    public class InputMethodManager : Java.Lang.Object
    {
        /// <summary>
        /// FromContext returns null here, and HideSoftInputFromWindow always returns false without
        /// hiding anything.
        /// </summary>
        public static InputMethodManager FromContext(Context context) => null;
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => false;
    }
}
