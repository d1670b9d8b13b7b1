/*
 * Base fragments for screens hosted by BuildingBlockActivity. The untyped class inflates
 * FragmentLayoutId with MvvmCross bindings, wires an optional focus catcher to hide the keyboard,
 * and keeps the host's support action bar. While resumed, it registers itself as the host's back
 * press listener. Loader state and message are forwarded to the host when it is a
 * BuildingBlockActivity and ignored otherwise. The generic class adds a typed view model and
 * binding sets.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using Syretia.BuildingBlocks.Mobile.Droid.Keyboard;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;
using View = Android.Views.View;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views
{
    public abstract class BuildingBlockFragment<TViewModel> : BuildingBlockFragment, IMvxFragmentView<TViewModel>
        where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            // The cast throws if the untyped view model holds an object of another type.
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        protected BuildingBlockFragment() : base()
        {
        }

        protected BuildingBlockFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public MvxFluentBindingDescriptionSet<IMvxFragmentView<TViewModel>, TViewModel> CreateBindingSet()
        {
            return this.CreateBindingSet<IMvxFragmentView<TViewModel>, TViewModel>();
        }
    }
    
    public abstract class BuildingBlockFragment : MvxFragment, IOnBackPressedListener
    {
        /// <summary>
        /// The host's support action bar, captured when the view is created; stays null if the host
        /// has none.
        /// </summary>
        protected ActionBar ActivityToolbar;

        protected abstract int FragmentLayoutId { get; }

        /// <summary>
        /// 0 means no focus catcher is looked up.
        /// </summary>
        protected virtual int FocusCatcherResourceId => 0;

        /// <summary>
        /// Reads and drives the host's loader. With any other kind of host the getter returns false
        /// and assignments do nothing.
        /// </summary>
        public bool ShowLoader
        {
            get
            {
                BuildingBlockActivity act = Activity as BuildingBlockActivity;

                if (act != null)
                {
                    return act?.LoaderVisible ?? false;
                }

                return false;
            }
            set
            {
                BuildingBlockActivity act = Activity as BuildingBlockActivity;

                if (act != null)
                {
                    if (value)
                    {
                        act?.ShowLoader();
                    }
                    else
                    {
                        act?.HideLoader();
                    }
                }
            }
        }

        public string LoaderMessage
        {
            get
            {
                // The getter always returns an empty string; only the setter reaches the host.
                return string.Empty;
            }
            set
            {
                BuildingBlockActivity act = Activity as BuildingBlockActivity;

                if (act != null)
                {
                    act.LoaderMessage = value;
                }
            }
        }

        protected BuildingBlockFragment() : base()
        {
        }

        protected BuildingBlockFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is not used; the view comes from BindingInflate instead. Passing
            // false leaves the view unattached, so the fragment manager adds it to container.
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(FragmentLayoutId, container, false);

            if (FocusCatcherResourceId > 0)
            {
                View cntFocusCatcher = view.FindViewById<View>(FocusCatcherResourceId);

                if (cntFocusCatcher != null)
                {
                    cntFocusCatcher.Click -= CntFocusCatcherClick;
                    cntFocusCatcher.Click += CntFocusCatcherClick;
                }
            }

            // The host is cast to AppCompatActivity, which throws for any other host type.
            if (((AppCompatActivity)Activity).SupportActionBar != null)
            {
                ActivityToolbar = ((AppCompatActivity)Activity).SupportActionBar;
            }

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Registering here and clearing in OnPause limits the back press listener to the time
            // the fragment is resumed.
            BuildingBlockActivity act = Activity as BuildingBlockActivity;

            if (act != null)
            {
                act.OnBackPressedListener = this;
            }
        }

        public override void OnPause()
        {
            BuildingBlockActivity act = Activity as BuildingBlockActivity;

            if (act != null)
            {
                act.OnBackPressedListener = null;
            }

            base.OnPause();
        }

        private void CntFocusCatcherClick(object sender, EventArgs e)
        {
            KeyboardHelper.HideKeyboard();
        }

        /// <summary>
        /// Returning false lets the activity fall back to its default back handling; an override
        /// that returns true consumes the press.
        /// </summary>
        public virtual bool OnBackPressed()
        {
            return false;
        }
    }
}
