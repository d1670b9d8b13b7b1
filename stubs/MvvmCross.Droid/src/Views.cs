// Plain stand-in of MvvmCross's Android platform (MvvmCross.Platforms.Android: setup and its registration (MvvmCross.Core), application, activities,
// fragments, presenter and its attributes; MvvmCross.DroidX.RecyclerView): compile-only, never runs here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Microsoft.Extensions.Logging;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;


namespace MvvmCross.Platforms.Android.Core
{
    public abstract class MvxAndroidSetup<TApplication> where TApplication : class, IMvxApplication, new()
    {
        protected virtual IEnumerable<Assembly> AndroidViewAssemblies => new[] { GetType().Assembly };
        protected virtual IMvxAndroidViewPresenter CreateViewPresenter() => new MvxAndroidViewPresenter(AndroidViewAssemblies);
        protected virtual ILoggerProvider CreateLogProvider() => null;
        protected virtual ILoggerFactory CreateLogFactory() => null;
        protected virtual void InitializeFirstChance(IMvxIoCProvider iocProvider) { }
        public virtual IEnumerable<Assembly> GetViewModelAssemblies() => new[] { typeof(TApplication).Assembly };
        public virtual IEnumerable<Assembly> GetViewAssemblies() => new[] { GetType().Assembly };
        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry) { }
    }
}

namespace MvvmCross.Core
{
    public static class MvxSetupExtensions
    {
        // The platform application names its setup here; the non-generic MvxSplashScreenActivity creates and runs that one.
        public static void RegisterSetupType<TMvxSetup>(this object platformApplication, params Assembly[] assemblies) where TMvxSetup : class, new() { }
    }
}

namespace MvvmCross.Platforms.Android.Views
{
    public interface IMvxAndroidView : IMvxBindingContextOwner
    {
        IMvxViewModel ViewModel { get; set; }
        object DataContext { get; set; }
    }

    public interface IMvxAndroidView<TViewModel> : IMvxAndroidView where TViewModel : class, IMvxViewModel
    {
        new TViewModel ViewModel { get; set; }
    }

    public interface IMvxFragmentView : IMvxBindingContextOwner
    {
        IMvxViewModel ViewModel { get; set; }
        object DataContext { get; set; }
    }

    public interface IMvxFragmentView<TViewModel> : IMvxFragmentView where TViewModel : class, IMvxViewModel
    {
        new TViewModel ViewModel { get; set; }
    }

    public abstract class MvxActivity : AppCompatActivity, IMvxAndroidView
    {
        protected MvxActivity() { }
        protected MvxActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public IMvxAndroidBindingContext BindingContext { get; set; }
        IMvxBindingContext IMvxBindingContextOwner.BindingContext { get => BindingContext; set => BindingContext = (IMvxAndroidBindingContext)value; }
        /// <summary>
        /// DataContext and ViewModel are two unlinked stored values, and no binding context is
        /// created. In MvvmCross, DataContext goes through BindingContext and ViewModel goes
        /// through DataContext, so setting one sets the other.
        /// </summary>
        public object DataContext { get; set; }
        public IMvxViewModel ViewModel { get; set; }
    }

    public abstract class MvxSplashScreenActivity : MvxActivity
    {
        protected MvxSplashScreenActivity() { }
    }

    public abstract class MvxAndroidApplication : global::Android.App.Application
    {
        protected MvxAndroidApplication() { }
        protected MvxAndroidApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace MvvmCross.Platforms.Android.Views.Fragments
{
    public class MvxFragment : Fragment, IMvxFragmentView
    {
        public MvxFragment() { }
        protected MvxFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public IMvxAndroidBindingContext BindingContext { get; set; }
        IMvxBindingContext IMvxBindingContextOwner.BindingContext { get => BindingContext; set => BindingContext = (IMvxAndroidBindingContext)value; }
        /// <summary>
        /// As in MvxActivity here, these values are unlinked and BindingContext starts null. In
        /// MvvmCross the fragment creates its binding context, and ViewModel reads and writes
        /// DataContext.
        /// </summary>
        public object DataContext { get; set; }
        public IMvxViewModel ViewModel { get; set; }
    }

    public class MvxFragment<TViewModel> : MvxFragment, IMvxFragmentView<TViewModel> where TViewModel : class, IMvxViewModel
    {
        public MvxFragment() { }
        protected MvxFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public new TViewModel ViewModel { get => (TViewModel)base.ViewModel; set => base.ViewModel = value; }
    }
}

namespace MvvmCross.Platforms.Android.Presenters.Attributes
{
    public enum MvxPopBackStack { Inclusive = 1, Exclusive = 0 }

    public class MvxActivityPresentationAttribute : MvxBasePresentationAttribute { }

    public class MvxFragmentPresentationAttribute : MvxBasePresentationAttribute
    {
        public MvxFragmentPresentationAttribute() { }

        public MvxFragmentPresentationAttribute(Type activityHostViewModelType = null, int fragmentContentId = global::Android.Resource.Id.Content, bool addToBackStack = false,
            int enterAnimation = int.MinValue, int exitAnimation = int.MinValue, int popEnterAnimation = int.MinValue, int popExitAnimation = int.MinValue,
            int transitionStyle = int.MinValue, Type fragmentHostViewType = null, bool isCacheableFragment = false, string tag = null,
            string popBackStackImmediateName = "", MvxPopBackStack popBackStackImmediateFlag = MvxPopBackStack.Inclusive, bool addFragment = false)
        {
            // Only four of the arguments are kept here. The animations, transition style, host
            // view type, tag, back-stack options and addFragment are dropped, whereas MvvmCross
            // stores each one as a property.
            ActivityHostViewModelType = activityHostViewModelType;
            FragmentContentId = fragmentContentId;
            AddToBackStack = addToBackStack;
            IsCacheableFragment = isCacheableFragment;
        }

        public MvxFragmentPresentationAttribute(Type activityHostViewModelType = null, string fragmentContentResourceName = null, bool addToBackStack = false,
            string enterAnimation = null, string exitAnimation = null, string popEnterAnimation = null, string popExitAnimation = null,
            string transitionStyle = null, Type fragmentHostViewType = null, bool isCacheableFragment = false, string tag = null,
            string popBackStackImmediateName = "", MvxPopBackStack popBackStackImmediateFlag = MvxPopBackStack.Inclusive, bool addFragment = false)
        {
            ActivityHostViewModelType = activityHostViewModelType;
            AddToBackStack = addToBackStack;
            IsCacheableFragment = isCacheableFragment;
        }

        public Type ActivityHostViewModelType { get; set; }
        public int FragmentContentId { get; set; }
        public bool AddToBackStack { get; set; }
        public bool IsCacheableFragment { get; set; }
    }

    public static class MvxFragmentPresentationExtensions
    {
        /// <summary>
        /// This stub always returns false. MvvmCross reads IsCacheableFragment from the fragment
        /// type's presentation attribute for the given host.
        /// </summary>
        public static bool IsFragmentCacheable(this Type fragmentType, Type fragmentActivityParentType) => false;
    }
}

namespace MvvmCross.Platforms.Android.Presenters
{
    public interface IMvxAndroidViewPresenter : IMvxViewPresenter { }

    public class MvxAndroidViewPresenter : IMvxAndroidViewPresenter
    {
        public MvxAndroidViewPresenter(IEnumerable<Assembly> androidViewAssemblies) { }
        protected virtual AppCompatActivity CurrentActivity => null;
        protected MvxViewModelRequest PendingRequest { get; set; }
        protected IDictionary<Type, MvxPresentationAttributeAction> AttributeTypesToActionsDictionary { get; } = new Dictionary<Type, MvxPresentationAttributeAction>();
        public virtual void RegisterAttributeTypes() { }
        /// <summary>
        /// Show, Close and ChangePresentation only report success here and open or close nothing,
        /// and RegisterAttributeTypes leaves the dictionary empty, unlike the MvvmCross presenter.
        /// </summary>
        public virtual Task<bool> Show(MvxViewModelRequest request) => Task.FromResult(true);
        public virtual Task<bool> ChangePresentation(MvxPresentationHint hint) => Task.FromResult(true);
        public virtual Task<bool> Close(IMvxViewModel viewModel) => Task.FromResult(true);
        protected virtual Type GetCurrentActivityViewModelType() => null;
        protected virtual void ShowHostActivity(MvxFragmentPresentationAttribute attribute) { }
        protected virtual Task<bool> ShowActivity(Type view, MvxActivityPresentationAttribute attribute, MvxViewModelRequest request) => Task.FromResult(true);
        protected virtual Task<bool> ShowFragment(Type view, MvxFragmentPresentationAttribute attribute, MvxViewModelRequest request) => Task.FromResult(true);
        protected virtual Task<bool> CloseFragment(IMvxViewModel viewModel, MvxFragmentPresentationAttribute attribute) => Task.FromResult(true);
        protected virtual bool TryPerformCloseFragmentTransaction(FragmentManager fragmentManager, MvxFragmentPresentationAttribute fragmentAttribute) => true;
    }
}

namespace MvvmCross.DroidX.RecyclerView
{
    using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

    public class MvxRecyclerView : RecyclerView
    {
        public MvxRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected MvxRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public IMvxRecyclerAdapter Adapter { get; set; }
        /// <summary>
        /// ItemsSource and ItemClick are stored on the view itself here and never reach Adapter.
        /// MvvmCross forwards both to the adapter.
        /// </summary>
        public IEnumerable ItemsSource { get; set; }
        public int ItemTemplateId { get; set; }
        public ICommand ItemClick { get; set; }
    }

    public interface IMvxRecyclerAdapter
    {
        IEnumerable ItemsSource { get; set; }
        ICommand ItemClick { get; set; }
    }

    public class MvxRecyclerAdapter : RecyclerView.Adapter, IMvxRecyclerAdapter
    {
        public MvxRecyclerAdapter(IMvxAndroidBindingContext bindingContext) { BindingContext = bindingContext; }
        protected MvxRecyclerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        protected IMvxAndroidBindingContext BindingContext { get; }
        public virtual IEnumerable ItemsSource { get; set; }
        public ICommand ItemClick { get; set; }
        /// <summary>
        /// The adapter shows nothing in this stub: ItemCount is 0 and OnCreateViewHolder returns
        /// null. MvvmCross counts ItemsSource and creates a bound holder for each item.
        /// </summary>
        public override int ItemCount => 0;
        public virtual object GetItem(int viewPosition) => null;
        protected virtual View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext) => null;
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) { }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) => null;
    }

    public class MvxRecyclerViewHolder : RecyclerView.ViewHolder, IMvxBindingContextOwner
    {
        public MvxRecyclerViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView) { BindingContext = context; }
        protected MvxRecyclerViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public IMvxBindingContext BindingContext { get; set; }
        /// <summary>
        /// Here DataContext is not passed to BindingContext, and OnItemViewClick does nothing. In
        /// MvvmCross the holder binds its item and runs the click command.
        /// </summary>
        public object DataContext { get; set; }
        protected virtual void OnItemViewClick(object sender, EventArgs e) { }
    }
}
