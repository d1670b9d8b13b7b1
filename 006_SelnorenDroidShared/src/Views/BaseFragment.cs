/*
 * Base for MvvmCross fragments whose view model derives from BaseViewModel. When its view is
 * created it binds three view-model interactions, the menu items, the loader flag and the activity
 * title. It then answers interaction requests on the UI thread by showing a content overlay, an
 * alert dialog or a refreshed bottom navigation. Each interaction setter moves the Requested
 * handler from the old instance to the new one, OnResume re-adds it once and OnDetach removes and
 * clears it. The options menu is rebuilt whenever the bound list changes, and a selected entry is
 * matched back to the view model's list by its item id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Selnoren.Apps.Domain;
using Selnoren.Core.ViewModels;
using Selnoren.Droid.Shared.Extensions;
using Selnoren.Droid.Shared.Views.Overlays;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.ViewModels;
using Syretia.BuildingBlocks.Mobile.Droid.Views;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Overlay;

namespace Selnoren.Droid.Shared.Views
{
    public abstract class BaseFragment<TViewModel> : BuildingBlockFragment<TViewModel> where TViewModel : BaseViewModel
    {
        /// <summary>
        /// Changed only by the property setter and the lifecycle methods, so the subscription
        /// follows whichever instance is current.
        /// </summary>
        private IMvxInteraction<Core.Models.Overlays.BaseOverlay> _overlayInteraction;
        public IMvxInteraction<Core.Models.Overlays.BaseOverlay> OverlayInteraction
        {
            get => _overlayInteraction;
            // Detaching from the old instance before storing the new one stops a replaced
            // interaction from still calling into this fragment; a null value simply leaves no
            // subscription.
            set
            {
                if (_overlayInteraction != null)
                {
                    _overlayInteraction.Requested -= OnOverlayInteractionRequested;
                }

                _overlayInteraction = value;
                
                if (_overlayInteraction != null)
                {
                    _overlayInteraction.Requested += OnOverlayInteractionRequested;
                }
            }
        }
        
        private IMvxInteraction<Core.Models.UI.Dialog> _dialogInteraction;
        public IMvxInteraction<Core.Models.UI.Dialog> DialogInteraction
        {
            get => _dialogInteraction;
            // Same handler swap as OverlayInteraction, routing dialog requests to
            // OnDialogInteractionRequested.
            set
            {
                if (_dialogInteraction != null)
                {
                    _dialogInteraction.Requested -= OnDialogInteractionRequested;
                }

                _dialogInteraction = value;

                if (_dialogInteraction != null)
                {
                    _dialogInteraction.Requested += OnDialogInteractionRequested;
                }
            }
        }
        
        private IMvxInteraction _languageInteraction;
        public IMvxInteraction LanguageInteraction
        {
            get => _languageInteraction;
            // Same swap again, for language requests, which carry no value.
            set
            {
                if (_languageInteraction != null)
                {
                    _languageInteraction.Requested -= OnLanguageInteractionRequested;
                }

                _languageInteraction = value;
                
                if (_languageInteraction != null)
                {
                    _languageInteraction.Requested += OnLanguageInteractionRequested;
                }
            }
        }

        /// <summary>
        /// Resolved from the MvvmCross IoC container in OnCreate and again in OnResume, so it is
        /// null before OnCreate runs.
        /// </summary>
        protected IAppSettings AppSettings { get; private set; }
        
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            AppSettings = Mvx.IoCProvider.Resolve<IAppSettings>();
            // Without this flag Android does not call OnCreateOptionsMenu for the fragment, and
            // MenuItems would never appear.
            HasOptionsMenu = true;
        }

        public override void OnResume()
        {
            base.OnResume();

            AppSettings = Mvx.IoCProvider.Resolve<IAppSettings>();

            // Removing before adding leaves exactly one handler attached whether or not the setter
            // already subscribed; a plain += would fire the handler twice per request.
            if (OverlayInteraction != null)
            {
                OverlayInteraction.Requested -= OnOverlayInteractionRequested;
                OverlayInteraction.Requested += OnOverlayInteractionRequested;
            }

            if (DialogInteraction != null)
            {
                DialogInteraction.Requested -= OnDialogInteractionRequested;
                DialogInteraction.Requested += OnDialogInteractionRequested;
            }

            if (LanguageInteraction != null)
            {
                LanguageInteraction.Requested -= OnLanguageInteractionRequested;
                LanguageInteraction.Requested += OnLanguageInteractionRequested;
            }
        }
        
        public override void OnDetach()
        {
            base.OnDetach();

            // After each block the property is null, so no request reaches the detached fragment
            // until a binding supplies a new interaction.
            if (OverlayInteraction != null)
            {
                OverlayInteraction.Requested -= OnOverlayInteractionRequested;
                // DisposeIfDisposable disposes the instance only when it implements IDisposable.
                OverlayInteraction.DisposeIfDisposable();
                OverlayInteraction = null;
            }

            if (DialogInteraction != null)
            {
                DialogInteraction.Requested -= OnDialogInteractionRequested;
                DialogInteraction.DisposeIfDisposable();
                DialogInteraction = null;
            }

            if (LanguageInteraction != null)
            {
                LanguageInteraction.Requested -= OnLanguageInteractionRequested;
                LanguageInteraction.DisposeIfDisposable();
                LanguageInteraction = null;
            }
        }
        
        /// <summary>
        /// Holds the view returned by the base OnCreateView; only that method assigns it.
        /// </summary>
        private View _view;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _view = base.OnCreateView(inflater, container, savedInstanceState);
            _view.SetBackgroundColor(Android.Graphics.Color.White);

            // ShowLoader is true while the view model's TaskNotifier has not completed, and the
            // title target is the hosting activity rather than the fragment.
            var set = CreateBindingSet();
            set.Bind(this).For(x => x.OverlayInteraction).To(vm => vm.OverlayInteraction);
            set.Bind(this).For(x => x.DialogInteraction).To(vm => vm.DialogInteraction);
            set.Bind(this).For(x => x.LanguageInteraction).To(vm => vm.LanguageInteraction);
            // OneWay: changes flow only from the view model into MenuItems.
            set.Bind(this).For(x => x.MenuItems).To(vm => vm.MenuItems).OneWay();
            set.Bind(this).For(x => x.ShowLoader).To(vm => vm.TaskNotifier.IsNotCompleted);
            set.Bind((FragmentActivity)Activity).For(x => x.Title).To(vm => vm.ViewTitle);
            set.Apply();
            
            return _view;
        }
        
        /// <summary>
        /// Bound copy used to build the options menu; selection handling reads ViewModel.MenuItems
        /// instead.
        /// </summary>
        private IEnumerable<Core.Models.UI.Menu.MenuItem> _menuItems;
        public IEnumerable<Core.Models.UI.Menu.MenuItem> MenuItems
        {
            get => _menuItems;
            set
            {
                // Invalidating makes Android call OnCreateOptionsMenu again, which rebuilds the
                // entries from this value; the null-conditional skips it when no activity is
                // attached.
                _menuItems = value;

                ((Android.App.Activity)Activity)?.InvalidateOptionsMenu();
            }
        }
        
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // This runs again after every invalidation, so clearing first keeps entries from an
            // earlier build from piling up.
            menu.Clear();
            base.OnCreateOptionsMenu(menu, inflater);

            // ToList enumerates the sequence once; a null or empty list adds nothing.
            var menuItems = MenuItems?.ToList();
            if (menuItems != null && menuItems.Any())
            {
                menu.AddItems(menuItems);
            }
        }
        
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The item id is taken as an index into the view model's list, e.g. id 1 with three
            // items runs the second item's command; ids below 0 or at or above the count, or a
            // null or empty list, fall through to the base handler.
            if (ViewModel.MenuItems != null && ViewModel.MenuItems.Any() && item.ItemId >= 0 && item.ItemId < ViewModel.MenuItems.Count())
            {
                // The selection counts as handled even when the command is null.
                ViewModel.MenuItems.ElementAt(item.ItemId).Command?.Execute();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
        
        protected virtual void OnOverlayInteractionRequested(object sender, MvxValueEventArgs<Core.Models.Overlays.BaseOverlay> eventArgs)
        {
            // Requests are dropped when the fragment is not added or its activity is not a
            // BuildingBlockActivity.
            if (IsAdded && Activity is { } activity)
            {
                if (activity is BuildingBlockActivity buildingBlockActivity)
                {
                    // Overlay types other than the three matched here are ignored.
                    switch (eventArgs.Value)
                    {
                        case Core.Models.Overlays.ClearOverlays _:
                            // Views may only be changed on the UI thread, so each case posts its
                            // work through RunOnUiThread.
                            Activity?.RunOnUiThread(() => buildingBlockActivity.HideCurrentContentOverlay());
                            break;
                        case Core.Models.Overlays.StartStopSelectLocationOverlay startStopSelectLocationOverlay:
                            // Each request builds a new overlay view around the request model and
                            // hands it to the activity's ShowContentOverlay.
                            Activity.RunOnUiThread(() => buildingBlockActivity.ShowContentOverlay(new StartStopSelectLocationOverlayView(buildingBlockActivity, startStopSelectLocationOverlay)));
                            break;
                        case Core.Models.Overlays.LoginOverlay loginOverlay:
                            Activity.RunOnUiThread(() => buildingBlockActivity.ShowContentOverlay(new LoginOverlayView(buildingBlockActivity, loginOverlay)));
                            break;
                    }
                }
            }
        }

        protected virtual void OnDialogInteractionRequested(object sender, MvxValueEventArgs<Core.Models.UI.Dialog> eventArgs)
        {
            if (!IsAdded)
            {
                return;
            }
            
            // Built on the UI thread; the dialog this fragment showed last is dismissed first, so
            // at most one of its dialogs is open.
            Activity?.RunOnUiThread(() =>
            {
                _activeDialog?.Dismiss();
                var model = eventArgs.Value;
                
                var alertBuilder = new AlertDialog.Builder(Activity);
                // An empty title leaves the dialog without one; the message is set either way.
                if (!string.IsNullOrEmpty(model.Title))
                {
                    alertBuilder.SetTitle(model.Title);
                }
                alertBuilder.SetMessage(model.Message);

                // A non-empty placeholder switches to input mode: a signed numeric text field is
                // added and the typed text, not a yes/no flag, goes to InputAction.
                if (!string.IsNullOrEmpty(model.InputPlaceHolder))
                {
                    var editText = new Android.Widget.EditText(Context) {InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagSigned, Hint = model.InputPlaceHolder};
                    alertBuilder.SetView(editText);
                    if (!string.IsNullOrEmpty(model.NeutralButton))
                    {
                        // In input mode the neutral label goes on the negative button, which only
                        // closes the dialog.
                        alertBuilder.SetNegativeButton(model.NeutralButton, (s, e) => { });
                    }
                    if (!string.IsNullOrEmpty(model.PositiveButton))
                    {
                        alertBuilder.SetPositiveButton(model.PositiveButton, (s, e) => { model.InputAction?.Invoke(editText.Text); });
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(model.NeutralButton))
                    {
                        // Without input, the neutral label's negative button reports false to
                        // Action and the positive button reports true.
                        alertBuilder.SetNegativeButton(model.NeutralButton, (s, e) => { model.Action?.Invoke(false); });
                    }
                    if (!string.IsNullOrEmpty(model.PositiveButton))
                    {
                        alertBuilder.SetPositiveButton(model.PositiveButton, (s, e) => { model.Action?.Invoke(true); });
                    }
                }
                
                // Kept so the next request can dismiss it.
                _activeDialog = alertBuilder.Show();
            });
        }
        /// <summary>
        /// Last dialog shown; read and written only inside the UI-thread callback above.
        /// </summary>
        private AlertDialog _activeDialog;

        /// <summary>
        /// Asks the hosting BuildingBlockActivity to refresh its bottom navigation, doing nothing
        /// when the fragment is not added or the activity is of another type.
        /// </summary>
        protected virtual void OnLanguageInteractionRequested(object sender, EventArgs e)
        {
            if (IsAdded)
            {
                Activity?.RunOnUiThread(() =>
                {
                    if (Activity is BuildingBlockActivity buildingBlockActivity)
                    {
                        buildingBlockActivity.UpdateBottomNavigation();
                    }
                });
            }
        }
    }
}
