// Plain stand-in of the Android host (AndroidX: AppCompat, Core, Fragment, Lifecycle, RecyclerView, Interpolator): compile-only, never runs here.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        /// <summary>
        /// GetColor returns 0 for every id, unlike AndroidX, which resolves the color resource for
        /// the context's theme.
        /// </summary>
        public static int GetColor(Context context, int id) => 0;
    }
}

namespace AndroidX.Core.Content.Resources
{
    public static class ResourcesCompat { public static Typeface GetFont(Context context, int id) => null; }
}

namespace AndroidX.Core.Graphics
{
    /// <summary>
    /// SetAlphaComponent returns 0 here, unlike AndroidX, which returns the input color with its
    /// alpha byte replaced.
    /// </summary>
    public static class ColorUtils { public static int SetAlphaComponent(int color, int alpha) => 0; }
}

namespace AndroidX.Core.Graphics.Drawable
{
    public static class DrawableCompat
    {
        public static Android.Graphics.Drawables.Drawable Wrap(Android.Graphics.Drawables.Drawable drawable) => drawable;
        /// <summary>
        /// SetTint does nothing in this stub, so the drawable keeps its colors.
        /// </summary>
        public static void SetTint(Android.Graphics.Drawables.Drawable drawable, int tint) { }
    }
}

namespace AndroidX.Core.View
{
    public static class ViewCompat
    {
        /// <summary>
        /// Animate returns null and GenerateViewId returns 0 on every call, unlike AndroidX, which
        /// returns the view's animator and a new id.
        /// </summary>
        public static ViewPropertyAnimatorCompat Animate(Android.Views.View view) => null;
        public static void SetElevation(Android.Views.View view, float elevation) { }
        public static int GenerateViewId() => 0;
    }

    public sealed class ViewPropertyAnimatorCompat : Java.Lang.Object
    {
        public ViewPropertyAnimatorCompat TranslationY(float value) => this;
        public ViewPropertyAnimatorCompat SetInterpolator(Android.Views.Animations.IInterpolator value) => this;
        public ViewPropertyAnimatorCompat SetDuration(long value) => this;
        public void Start() { }
    }

    public sealed class WindowInsetsControllerCompat : Java.Lang.Object
    {
        public WindowInsetsControllerCompat(Window window, Android.Views.View view) { }
        public void Show(int types) { }
        public void Hide(int types) { }
    }

    public class WindowInsetsCompat : Java.Lang.Object
    {
        public sealed class Type : Java.Lang.Object { public static int Ime() => 8; }
    }
}

namespace AndroidX.Core.Widget
{
    public static class TextViewCompat
    {
        public static void SetAutoSizeTextTypeUniformWithConfiguration(TextView textView, int autoSizeMinTextSize, int autoSizeMaxTextSize, int autoSizeStepGranularity, int unit) { }
        public static void SetTextAppearance(TextView textView, int resId) { }
    }
}

namespace AndroidX.Interpolator.View.Animation
{
    public class LinearOutSlowInInterpolator : Java.Lang.Object, Android.Views.Animations.IInterpolator { }
}

namespace AndroidX.Lifecycle
{
    public interface ILifecycleOwner : IJavaObject { }
    public interface IObserver : IJavaObject { void OnChanged(Java.Lang.Object p0); }

    public abstract class LiveData : Java.Lang.Object
    {
        /// <summary>
        /// Value is always null, Observe and ObserveForever register nothing, and SetValue neither
        /// stores nor notifies, so no observer ever gets OnChanged in this stub.
        /// </summary>
        public virtual Java.Lang.Object Value => null;
        public virtual bool HasObservers => false;
        public virtual void Observe(ILifecycleOwner owner, IObserver observer) { }
        public virtual void ObserveForever(IObserver observer) { }
        public virtual void RemoveObserver(IObserver observer) { }
        public virtual void RemoveObservers(ILifecycleOwner owner) { }
        protected virtual void SetValue(Java.Lang.Object value) { }
    }
}

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object, Lifecycle.ILifecycleOwner
    {
        public Fragment() { }
        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// Activity and Context are null and IsAdded is false here, even for a fragment that
        /// AndroidX would report as attached.
        /// </summary>
        public FragmentActivity Activity => null;
        public Context Context => null;
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(Android.Views.View view, Bundle savedInstanceState) { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnLowMemory() { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public bool HasOptionsMenu { get; set; }
        public bool IsAdded => false;
    }

    public class FragmentActivity : Android.App.Activity, Lifecycle.ILifecycleOwner
    {
        public FragmentActivity() { }
        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual FragmentManager SupportFragmentManager => null;
    }

    public abstract class FragmentManager : Java.Lang.Object
    {
        public const int PopBackStackInclusive = 1;
        public abstract int BackStackEntryCount { get; }
        public abstract IList<Fragment> Fragments { get; }
        public virtual FragmentFactory FragmentFactory { get; set; }
        public abstract bool PopBackStackImmediate(string name, int flags);
        public abstract FragmentTransaction BeginTransaction();
    }

    public class FragmentFactory : Java.Lang.Object
    {
        /// <summary>
        /// Instantiate returns null, unlike AndroidX, which creates an instance of the named
        /// fragment class.
        /// </summary>
        public virtual Fragment Instantiate(Java.Lang.ClassLoader classLoader, string className) => null;
    }

    public abstract class FragmentTransaction : Java.Lang.Object
    {
        public abstract FragmentTransaction Replace(int containerViewId, Fragment fragment);
        public abstract FragmentTransaction DisallowAddToBackStack();
        public abstract int Commit();
    }
}

namespace AndroidX.AppCompat.App
{
    public class ActionBar : Java.Lang.Object
    {
        public virtual void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
        public virtual void SetHomeAsUpIndicator(int resId) { }
        public class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public int Gravity { get; set; }
        }
    }

    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual ActionBar SupportActionBar => null;
        public virtual void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) { }
    }

    public class AppCompatDialog : Android.App.Dialog
    {
        public AppCompatDialog(Context context, int theme) : base(context, theme) { }
        protected AppCompatDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class AlertDialog : AppCompatDialog
    {
        protected AlertDialog(Context context, int themeResId) : base(context, themeResId) { }
        protected AlertDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public void SetButton(int whichButton, string text, IDialogInterfaceOnClickListener listener) { }
        public void SetView(Android.Views.View view) { }

        public class Builder : Java.Lang.Object
        {
            public Builder(Context context) { }
            public Builder SetSingleChoiceItems(IListAdapter adapter, int checkedItem, IDialogInterfaceOnClickListener listener) => this;
            public Builder SetSingleChoiceItems(IListAdapter adapter, int checkedItem, EventHandler<DialogClickEventArgs> handler) => this;
            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => this;
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => this;
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => this;
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => this;
            public Builder SetTitle(string title) => this;
            public Builder SetMessage(string message) => this;
            public Builder SetView(Android.Views.View view) => this;
            public Builder SetCancelable(bool cancelable) => this;
            /// <summary>
            /// Show and Create return null here, unlike AndroidX, which builds the dialog, and in
            /// the case of Show also displays it.
            /// </summary>
            public AlertDialog Show() => null;
            public virtual AlertDialog Create() => null;
        }
    }
}

namespace AndroidX.AppCompat.Content.Res
{
    /// <summary>
    /// GetDrawable returns null for every id in this stub.
    /// </summary>
    public static class AppCompatResources { public static Drawable GetDrawable(Context context, int resId) => null; }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Toolbar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected Toolbar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public string Title { get; set; }
        public virtual Java.Lang.ICharSequence TitleFormatted { get; set; }
        public virtual void SetTitle(int resId) { }

        public new class LayoutParams : AndroidX.AppCompat.App.ActionBar.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class AppCompatTextView : TextView
    {
        public AppCompatTextView(Context context) : base(context) { }
        public AppCompatTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AppCompatTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class AppCompatEditText : EditText
    {
        public AppCompatEditText(Context context) : base(context) { }
        public AppCompatEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AppCompatEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class AppCompatImageView : ImageView
    {
        public AppCompatImageView(Context context) : base(context) { }
        public AppCompatImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AppCompatImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RecyclerView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual bool HasFixedSize { get; set; }
        public virtual int ItemDecorationCount => 0;
        public virtual void SetAdapter(Adapter adapter) { }
        public virtual LayoutManager GetLayoutManager() => null;
        public virtual void SetLayoutManager(LayoutManager layout) { }
        public virtual void SetItemViewCacheSize(int size) { }
        public virtual void ScrollToPosition(int position) { }
        public virtual void SmoothScrollToPosition(int position) { }
        public virtual void SetRecycledViewPool(RecycledViewPool pool) { }
        public virtual RecycledViewPool GetRecycledViewPool() => null;
        public virtual void AddItemDecoration(ItemDecoration decor) { }
        public virtual void RemoveItemDecorationAt(int index) { }
        public virtual void SetOnFlingListener(OnFlingListener onFlingListener) { }
        /// <summary>
        /// GetChildLayoutPosition returns 0 for any view here, unlike AndroidX, which returns -1
        /// for a view it does not hold.
        /// </summary>
        public int GetChildLayoutPosition(Android.Views.View child) => 0;

        public abstract class Adapter : Java.Lang.Object
        {
            protected Adapter() { }
            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public abstract int ItemCount { get; }
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public virtual int GetItemViewType(int position) => 0;
            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView) { }
            /// <summary>
            /// NotifyDataSetChanged does nothing here, so no rebind is triggered.
            /// </summary>
            public void NotifyDataSetChanged() { }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(Android.Views.View itemView) { }
            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public Android.Views.View ItemView => null;
        }

        public class RecycledViewPool : Java.Lang.Object
        {
            public virtual void SetMaxRecycledViews(int viewType, int max) { }
            public virtual void Clear() { }
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, Android.Views.View view, RecyclerView parent, State state) { }
        }

        public const int ScrollStateIdle = 0;
        public virtual void AddOnScrollListener(OnScrollListener listener) { }
        public class State : Java.Lang.Object { public int ItemCount => 0; }
        public class Recycler : Java.Lang.Object { }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            public int Width => 0;
            public int Height => 0;
            public int ChildCount => 0;
            public Android.Views.View GetChildAt(int index) => null;
            public int GetDecoratedTop(Android.Views.View child) => 0;
            public int GetDecoratedBottom(Android.Views.View child) => 0;
            public int GetDecoratedLeft(Android.Views.View child) => 0;
            public int GetDecoratedRight(Android.Views.View child) => 0;
            public virtual void OnAttachedToWindow(RecyclerView view) { }
            public virtual void OnLayoutChildren(Recycler recycler, State state) { }
            public virtual int ScrollHorizontallyBy(int dx, Recycler recycler, State state) => 0;
            public virtual int ScrollVerticallyBy(int dy, Recycler recycler, State state) => 0;
            public virtual void ScrollToPosition(int position) { }
            public virtual void OnScrollStateChanged(int state) { }
        }
        public abstract class OnFlingListener : Java.Lang.Object { }
        /// <summary>
        /// GetChildAdapterPosition returns 0 for any view, unlike AndroidX, which returns -1 when
        /// there is no adapter position.
        /// </summary>
        public int GetChildAdapterPosition(Android.Views.View child) => 0;
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;
        public LinearLayoutManager(Context context) { }
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { }
        public virtual int Orientation { get; set; }
        public virtual bool StackFromEnd { get; set; }
        /// <summary>
        /// Both return 0 in this stub, unlike AndroidX, which returns -1 when no item is completely
        /// visible.
        /// </summary>
        public virtual int FindFirstCompletelyVisibleItemPosition() => 0;
        public virtual int FindLastCompletelyVisibleItemPosition() => 0;
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        /// <summary>
        /// spanCount is ignored here and no span layout takes place.
        /// </summary>
        public GridLayoutManager(Context context, int spanCount) : base(context) { }
        public virtual void SetSpanSizeLookup(SpanSizeLookup spanSizeLookup) { }

        public abstract class SpanSizeLookup : Java.Lang.Object { public abstract int GetSpanSize(int position); }
    }

    public abstract class SnapHelper : RecyclerView.OnFlingListener { public virtual void AttachToRecyclerView(RecyclerView recyclerView) { } }
    public class PagerSnapHelper : SnapHelper { }
    public class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Vertical = 1;
        public DividerItemDecoration(Context context, int orientation) { }
    }
    public class LinearSnapHelper : SnapHelper { }
}

namespace AndroidX.AppCompat.Widget
{
    public class SearchView : LinearLayout
    {
        public SearchView(Context context) : base(context) { }
        public virtual string QueryHint { get; set; }
        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;

        public class QueryTextChangeEventArgs : EventArgs { public string NewText => null; public bool Handled { get; set; } }
    }

    public class AppCompatButton : Button
    {
        public AppCompatButton(Context context) : base(context) { }
        public AppCompatButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AppCompatButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace AndroidX.Core.App
{
    public static class NotificationCompat
    {
        public class Style : Java.Lang.Object { }

        public class BigTextStyle : Style { public BigTextStyle BigText(string cs) => this; }

        public class Builder : Java.Lang.Object
        {
            public Builder(Context context, string channelId) { }
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetContentTitle(string title) => this;
            public Builder SetContentText(string text) => this;
            public Builder SetContentIntent(Android.App.PendingIntent intent) => this;
            public Builder SetStyle(Style style) => this;
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder SetOngoing(bool ongoing) => this;
            public Builder SetVibrate(long[] pattern) => this;
            public Builder SetWhen(long when) => this;
            /// <summary>
            /// Build returns null instead of a notification.
            /// </summary>
            public Android.App.Notification Build() => null;
        }
    }
}

namespace AndroidX.Core.Widget
{
    public class NestedScrollView : FrameLayout
    {
        public NestedScrollView(Context context) : base(context) { }
        public virtual void ScrollTo(int x, int y) { }
    }
}

namespace AndroidX.ViewPager2.Widget
{
    public sealed class ViewPager2 : ViewGroup
    {
        public ViewPager2(Context context) : base(context) { }
        public AndroidX.RecyclerView.Widget.RecyclerView.Adapter Adapter { get; set; }
        public int OffscreenPageLimit { get; set; }
        public void SetCurrentItem(int item, bool smoothScroll) { }
        public void RegisterOnPageChangeCallback(OnPageChangeCallback callback) { }
        public void SetPageTransformer(IPageTransformer transformer) { }

        public abstract class OnPageChangeCallback : Java.Lang.Object { public virtual void OnPageSelected(int position) { } }
        public interface IPageTransformer : IJavaObject { void TransformPage(Android.Views.View page, float position); }
    }
}

namespace AndroidX.CoordinatorLayout.Widget
{
    public class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context context) : base(context) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }

        public abstract class Behavior : Java.Lang.Object
        {
            protected Behavior() { }
            protected Behavior(Context context, IAttributeSet attrs) { }
            public virtual bool OnLayoutChild(CoordinatorLayout parent, Java.Lang.Object child, int layoutDirection) => false;
            public virtual bool LayoutDependsOn(CoordinatorLayout parent, Java.Lang.Object child, Android.Views.View dependency) => false;
            public virtual bool OnDependentViewChanged(CoordinatorLayout parent, Java.Lang.Object child, Android.Views.View dependency) => false;
        }
    }
}

namespace AndroidX.CardView.Widget
{
    public class CardView : FrameLayout { public CardView(Context context) : base(context) { } }
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
    public class CircularProgressDrawable : Drawable
    {
        public CircularProgressDrawable(Context context) { }
        public float CenterRadius { get; set; }
        public float StrokeWidth { get; set; }
        public void SetColorSchemeColors(params int[] colors) { }
        public void Start() { }
        public override int Opacity => 0;
        public override void Draw(Canvas canvas) { }
        public override void SetAlpha(int alpha) { }
        public override void SetColorFilter(ColorFilter colorFilter) { }
    }
}

namespace AndroidX.DynamicAnimation
{
    public abstract class DynamicAnimation : Java.Lang.Object
    {
        /// <summary>
        /// Y is null in this stub, unlike AndroidX, where it is a fixed property object for the
        /// view's y coordinate.
        /// </summary>
        public static ViewProperty Y => null;
        public virtual void Start() { }
        public abstract class ViewProperty : Java.Lang.Object { }
    }

    public sealed class SpringForce : Java.Lang.Object
    {
        public SpringForce(float finalPosition) { }
        public SpringForce SetStiffness(float stiffness) => this;
        public SpringForce SetDampingRatio(float dampingRatio) => this;
    }

    public sealed class SpringAnimation : DynamicAnimation
    {
        public SpringAnimation(Java.Lang.Object @object, ViewProperty property) { }
        public SpringForce Spring => null;
        public SpringAnimation SetSpring(SpringForce force) => this;
        public void SkipToEnd() { }
    }
}

namespace AndroidX.LocalBroadcastManager.Content
{
    public sealed class LocalBroadcastManager : Java.Lang.Object
    {
        /// <summary>
        /// GetInstance returns null here, and SendBroadcast returns false without delivering
        /// anything to a receiver.
        /// </summary>
        public static LocalBroadcastManager GetInstance(Context context) => null;
        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { }
        public void UnregisterReceiver(BroadcastReceiver receiver) { }
        public bool SendBroadcast(Intent intent) => false;
    }
}
