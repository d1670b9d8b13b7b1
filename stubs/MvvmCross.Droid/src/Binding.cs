// Plain stand-in of MvvmCross's Android platform (MvvmCross.Binding and its Android part: fluent bindings, binding
// contexts, target bindings, bindable views, weak subscriptions): compile-only, never runs here.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq.Expressions;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Converters;

namespace MvvmCross.Base
{
    public interface IMvxDataConsumer { object DataContext { get; set; } }

    public static class MvxDisposableExtensions
    {
        public static void DisposeIfDisposable(this object thing) => (thing as IDisposable)?.Dispose();
    }
}

namespace MvvmCross.Binding
{
    public enum MvxBindingMode { Default, TwoWay, OneWay, OneTime, OneWayToSource }

    /// <summary>
    /// Error discards the message in this stub, unlike MvvmCross, which writes it to the binding
    /// log.
    /// </summary>
    public static class MvxBindingLog { public static void Error(string message) { } }
}

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext : MvvmCross.Base.IMvxDataConsumer
    {
        void DelayBind(Action action);
    }

    public interface IMvxBindingContextOwner { IMvxBindingContext BindingContext { get; set; } }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TTarget, TSource> CreateBindingSet<TTarget, TSource>(this TTarget target)
            where TTarget : class, IMvxBindingContextOwner => new MvxFluentBindingDescriptionSet<TTarget, TSource>(target);

    }

    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource> where TOwningTarget : class, IMvxBindingContextOwner
    {
        public MvxFluentBindingDescriptionSet(TOwningTarget bindingContextOwner) { }
        public MvxFluentBindingDescription<TOwningTarget, TSource> Bind() => new MvxFluentBindingDescription<TOwningTarget, TSource>();
        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget childTarget) where TChildTarget : class
            => new MvxFluentBindingDescription<TChildTarget, TSource>();
        /// <summary>
        /// Apply does nothing in this stub, so no binding is ever made; in MvvmCross it creates the
        /// set's bindings on the owner's binding context.
        /// </summary>
        public void Apply() { }
    }

    public class MvxFluentBindingDescription<TTarget, TSource> where TTarget : class
    {
        /// <summary>
        /// For, To, WithConversion and the other calls only return this in this stub and record
        /// nothing, unlike MvvmCross, where each one fills in the binding description.
        /// </summary>
        public MvxFluentBindingDescription<TTarget, TSource> For(string targetPropertyName) => this;
        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetPropertyPath) => this;
        public MvxFluentBindingDescription<TTarget, TSource> To(string sourcePropertyPath) => this;
        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourcePropertyPath) => this;
        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(IMvxValueConverter converter, object converterParameter = null) => this;
        public MvxFluentBindingDescription<TTarget, TSource> WithConversion<TConverter>(object converterParameter = null) where TConverter : IMvxValueConverter => this;
        public MvxFluentBindingDescription<TTarget, TSource> CommandParameter(object parameter) => this;
        public MvxFluentBindingDescription<TTarget, TSource> OneWay() => this;
        public MvxFluentBindingDescription<TTarget, TSource> TwoWay() => this;
    }
}

namespace MvvmCross.Binding.Bindings.Target
{
    public interface IMvxTargetBinding : IDisposable
    {
        Type TargetType { get; }
        MvxBindingMode DefaultMode { get; }
        void SetValue(object value);
    }

    public abstract class MvxTargetBinding : IMvxTargetBinding
    {
        protected MvxTargetBinding(object target) { Target = target; }
        protected object Target { get; }
        public virtual MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
        public abstract Type TargetType { get; }
        public abstract void SetValue(object value);
        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool isDisposing) { }
    }
}

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public interface IMvxTargetBindingFactoryRegistry { }

    public static class MvxTargetBindingFactoryRegistryExtensions
    {
        /// <summary>
        /// No factory is registered in this stub, unlike MvvmCross, so a custom binding name never
        /// gets its target binding.
        /// </summary>
        public static void RegisterCustomBindingFactory<TView>(this IMvxTargetBindingFactoryRegistry registry, string customName, Func<TView, IMvxTargetBinding> creator)
            where TView : class { }
    }
}

namespace MvvmCross.Binding.Extensions
{
    public static class MvxEnumerableExtensions
    {
        public static int GetPosition(this IEnumerable items, object item)
        {
            var i = 0;
            foreach (var candidate in items)
            {
                if (Equals(candidate, item)) return i;
                i++;
            }
            return -1;
        }
    }
}

namespace MvvmCross.Platforms.Android.Binding
{
    public static class MvxAndroidPropertyBindingExtensions
    {
        public static string BindClick(this View view) => "Click";
        public static string BindVisible(this View view) => "Visible";
        public static string BindDrawableId(this ImageView view) => "DrawableId";
        public static string BindSelectedItem(this AdapterView view) => "SelectedItem";

        public static MvxFluentBindingDescription<TTarget, TSource> BindClick<TTarget, TSource>(this MvxFluentBindingDescription<TTarget, TSource> description)
            where TTarget : View => description.For("Click");

        public static MvxFluentBindingDescription<TTarget, TSource> BindVisible<TTarget, TSource>(this MvxFluentBindingDescription<TTarget, TSource> description)
            where TTarget : View => description.For("Visible");
    }
}

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public interface IMvxLayoutInflaterHolder { LayoutInflater LayoutInflater { get; } }

    public interface IMvxAndroidBindingContext : IMvxBindingContext
    {
        IMvxLayoutInflaterHolder LayoutInflaterHolder { get; set; }
        View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot);
    }

    public class MvxAndroidBindingContext : IMvxAndroidBindingContext
    {
        public MvxAndroidBindingContext(Context droidContext, IMvxLayoutInflaterHolder layoutInflaterHolder, object source = null) { DataContext = source; }
        public object DataContext { get; set; }
        public IMvxLayoutInflaterHolder LayoutInflaterHolder { get; set; }
        /// <summary>
        /// The action is dropped in this stub; MvvmCross runs it once DataContext is set, or at
        /// once if it is already set.
        /// </summary>
        public void DelayBind(Action action) { }
        /// <summary>
        /// This stub inflates nothing and gives null, unlike MvvmCross, which inflates the layout
        /// and binds its views.
        /// </summary>
        public View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot) => null;
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static void DelayBind(this IMvxBindingContextOwner owner, Action action) => owner.BindingContext?.DelayBind(action);

        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup, bool attachToRoot)
            => (owner.BindingContext as IMvxAndroidBindingContext)?.BindingInflate(resourceId, viewGroup, attachToRoot);
    }
}

namespace MvvmCross.Platforms.Android.Binding.Views
{
    using MvvmCross.Platforms.Android.Binding.BindingContext;

    public interface IMvxAdapter : IListAdapter, ISpinnerAdapter
    {
        IEnumerable ItemsSource { get; set; }
        int GetPosition(object value);
        object GetRawItem(int position);
    }

    public interface IMvxAdapterWithChangedEvent : IMvxAdapter { event EventHandler<NotifyCollectionChangedEventArgs> DataSetChanged; }

    public interface IMvxListItemView { View Content { get; } int TemplateId { get; } }

    public class MvxAdapter : BaseAdapter, IMvxAdapter
    {
        public MvxAdapter(Context context, IMvxAndroidBindingContext bindingContext) { }
        protected MvxAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        protected Context Context => null;
        public virtual IEnumerable ItemsSource { get; set; }
        /// <summary>
        /// Count is always 0 and GetView null in this stub, whatever ItemsSource holds; MvvmCross
        /// counts the items and builds their views.
        /// </summary>
        public override int Count => 0;
        public override View GetView(int position, View convertView, ViewGroup parent) => null;
        public virtual int GetPosition(object item) => -1;
        public virtual object GetRawItem(int position) => null;
        public override void NotifyDataSetChanged() { }
        public virtual void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e) { }
        protected virtual void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) { }
    }

    public class MvxSpinner : Spinner
    {
        public MvxSpinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public MvxSpinner(Context context, IAttributeSet attrs, IMvxAdapter adapter) : base(context, attrs) { }
        protected MvxSpinner(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public IMvxAdapter Adapter { get; set; }
        /// <summary>
        /// ItemsSource is a plain property in this stub and never reaches the adapter, unlike
        /// MvvmCross, where it sets the adapter's ItemsSource.
        /// </summary>
        public IEnumerable ItemsSource { get; set; }
    }

    public class MvxLinearLayout : LinearLayout
    {
        public MvxLinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public MvxLinearLayout(Context context, IAttributeSet attrs, IMvxAdapterWithChangedEvent adapter) : base(context, attrs) { }
        protected MvxLinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public IMvxAdapterWithChangedEvent Adapter { get; set; }
    }
}

namespace MvvmCross.Platforms.Android.WeakSubscription
{
    public static class MvxWeakSubscriptionExtensions
    {
        /// <summary>
        /// This stub hooks no handler and returns null, unlike MvvmCross, which returns a
        /// disposable weak subscription to the event.
        /// </summary>
        public static IDisposable WeakSubscribe<TSource>(this TSource source, string eventName, EventHandler eventHandler) where TSource : class => null;
    }
}

namespace MvvmCross.Plugin.Color.Platforms.Android
{
    public static class MvxColorExtensions
    {
        public static global::Android.Graphics.Color ToNativeColor(this System.Drawing.Color color) => new global::Android.Graphics.Color(color.ToArgb());
    }
}

namespace MvvmCross.Plugin.Color.Platforms.Android.Binding
{
    public static class MvxColorPropertyBindingExtensions
    {
        public static string BindTextColor(this TextView view) => "TextColor";
    }
}

namespace MvvmCross.Plugin.Color
{
    public class MvxNativeColorValueConverter : MvxValueConverter<object, Android.Graphics.Color> { }
}

namespace MvvmCross.Plugin.Visibility
{
    public class MvxVisibilityValueConverter : MvxValueConverter<object, ViewStates> { }
    public class MvxInvertedVisibilityValueConverter : MvxVisibilityValueConverter { }
}
