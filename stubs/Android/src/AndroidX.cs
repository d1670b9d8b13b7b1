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
        public static int GetColor(Context context, int id) => 0;
        public static Drawable GetDrawable(Context context, int id) => null;
    }
}

namespace AndroidX.Core.Content.Resources
{
    public static class ResourcesCompat { public static Typeface GetFont(Context context, int id) => null; }
}

namespace AndroidX.Core.Graphics
{
    public static class ColorUtils { public static int SetAlphaComponent(int color, int alpha) => 0; }
}

namespace AndroidX.Core.Graphics.Drawable
{
    public static class DrawableCompat
    {
        public static Android.Graphics.Drawables.Drawable Wrap(Android.Graphics.Drawables.Drawable drawable) => drawable;
        public static void SetTint(Android.Graphics.Drawables.Drawable drawable, int tint) { }
    }
}

namespace AndroidX.Core.View
{
    public static class ViewCompat
    {
        public static ViewPropertyAnimatorCompat Animate(Android.Views.View view) => null;
        public static void SetElevation(Android.Views.View view, float elevation) { }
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
        public FragmentActivity Activity => null;
        public Context Context => null;
        public virtual Android.Views.View View => null;
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(Android.Views.View view, Bundle savedInstanceState) { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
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
            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => this;
            public virtual AlertDialog Create() => null;
        }
    }
}

namespace AndroidX.AppCompat.Content.Res
{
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
        public virtual Adapter GetAdapter() => null;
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

        public abstract class Adapter : Java.Lang.Object
        {
            protected Adapter() { }
            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public abstract int ItemCount { get; }
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public virtual int GetItemViewType(int position) => 0;
            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView) { }
            public void NotifyDataSetChanged() { }
            public void NotifyItemChanged(int position) { }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(Android.Views.View itemView) { }
            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public Android.Views.View ItemView => null;
            public int AdapterPosition => 0;
            public int ItemViewType => 0;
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

        public class State : Java.Lang.Object { public int ItemCount => 0; }
        public abstract class LayoutManager : Java.Lang.Object { }
        public abstract class OnFlingListener : Java.Lang.Object { }
        public int GetChildAdapterPosition(Android.Views.View child) => 0;
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;
        public LinearLayoutManager(Context context) { }
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { }
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context) { }
        public virtual void SetSpanSizeLookup(SpanSizeLookup spanSizeLookup) { }

        public abstract class SpanSizeLookup : Java.Lang.Object { public abstract int GetSpanSize(int position); }
    }

    public abstract class SnapHelper : RecyclerView.OnFlingListener { public virtual void AttachToRecyclerView(RecyclerView recyclerView) { } }
    public class PagerSnapHelper : SnapHelper { }
}
