// Stand-in for the Android device (the host's part): the screens. It takes the place of 006's AndroidPresenter (on
// 009's BuildingBlockAndroidPresenter) and of the activities and fragments: a stack of shown view models, each in the
// activity its Android view lives in (the main screen with its bottom tabs, the log-in, terms, registration, ...), and
// the tabs of MainViewModel. It runs the view life cycle as a screen would and does what those presenters do:
// - MainViewModel opened from the log-in activity finishes it; LoginViewModel opened from the main activity finishes
//   that (AndroidPresenter.ShowActivity), except in LoginType.Portal (its own container) and LoginType.Back, whose
//   log-in closes itself to return to the screen below (LoginViewModel), which therefore stays;
// - the tab view models (BottomNavigationPresentation in 006) become tabs of the main screen, as the bottom
//   navigation items; the navigated instance is kept as the tab (StartStop with a location and NearbySearchMap with
//   preloaded locations are pushed as pages instead, as their fragments choose);
// - MvxPagePresentationHint on the main screen drops what is stacked on it and selects the tab of that type, as
//   BottomNavigation.SetCurrentItem and BuildingBlockActivity.OnTabSelected; elsewhere it is not handled;
// - CloseStackPresentationHint finishes the current activity (all its screens);
// - CloseMainTillTabPresentationHint is not handled (AndroidPresenter leaves it to the base presenter);
// - Close of the last screen is refused, as BuildingBlockAndroidPresenter keeps the last fragment.
// The main screen runs ShowInitialViewModelsCommand when it is created, as MainActivity.OnCreate does. Overlays,
// dialog requests and toolbar items are bound as 006's BaseFragment binds them. The invoice PDF screen prints on a
// PrintMessageModel until it is destroyed, as InvoicePdfActivity does; the map of the locations tab searches its
// visible area when asked, as LocationMapFragment does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using Selnoren.Core.Enums;
using Selnoren.Core.Messages;
using Selnoren.Core.Models.Overlays;
using Selnoren.Core.Models.UI;
using Selnoren.Core.PresentationHints;
using Selnoren.Core.ViewModels;
using Selnoren.Core.ViewModels.Login;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.History;
using Selnoren.Core.ViewModels.Main.Location;
using Selnoren.Core.ViewModels.Main.Location.OldFlow.Map;
using Selnoren.Core.ViewModels.Main.Saldo;
using Selnoren.Core.ViewModels.Main.Settings;
using Selnoren.Core.ViewModels.Main.StartStop;

namespace Selnoren.Host
{
    public class ConsolePresenter : IMvxViewPresenter
    {
        /// <summary>The activity of the main screen.</summary>
        public const string MainActivity = "Main";

        /// <summary>The tab view models and their titles (006's BottomNavigationPresentation attributes).</summary>
        public static readonly IReadOnlyDictionary<Type, string> TabTitles = new Dictionary<Type, string>
        {
            { typeof(StartStopViewModel), "TabStartStop" },
            { typeof(LocationMapViewModel), "TabLocations" },
            { typeof(NearbySearchMapViewModel), "TabLocations" },
            { typeof(HistoryViewModel), "TabHistory" },
            { typeof(SaldoViewModel), "TabSaldo" },
            { typeof(SettingsViewModel), "TabSettings" },
        };

        private class Entry
        {
            public IMvxViewModel ViewModel;
            public string Activity;
        }

        private readonly object _gate = new object();
        private readonly List<Entry> _stack = new List<Entry>();
        private readonly List<IMvxViewModel> _tabs = new List<IMvxViewModel>();
        private readonly HashSet<IMvxViewModel> _created = new HashSet<IMvxViewModel>();
        private readonly HashSet<IMvxViewModel> _bound = new HashSet<IMvxViewModel>();
        private readonly List<Task> _pending = new List<Task>();
        private readonly Dictionary<IMvxViewModel, IDisposable> _messageTokens = new Dictionary<IMvxViewModel, IDisposable>();
        private IMvxViewModel _selectedTab;
        private BaseOverlay _overlay;
        private int _version;

        public ConsolePresenter(HostSynchronizationContext context)
        {
            Context = context;
        }

        /// <summary>The app's "main thread": life cycle calls run inside it.</summary>
        public HostSynchronizationContext Context { get; }

        /// <summary>Raised after every change of the screens (show, close, tab, hint).</summary>
        public event EventHandler Changed;

        /// <summary>Counts the changes of the screens.</summary>
        public int Version
        {
            get { lock (_gate) return _version; }
        }

        /// <summary>The view model the user sees: the selected tab when the main screen is on top, else the top screen.</summary>
        public IMvxViewModel Top
        {
            get { lock (_gate) return VisibleContent(); }
        }

        /// <summary>The shown screens, bottom first (tabs not included).</summary>
        public IReadOnlyList<IMvxViewModel> Stack
        {
            get { lock (_gate) return _stack.Select(e => e.ViewModel).ToList(); }
        }

        /// <summary>The tabs of the main screen, in the order they were added.</summary>
        public IReadOnlyList<IMvxViewModel> Tabs
        {
            get { lock (_gate) return _tabs.ToList(); }
        }

        public IMvxViewModel SelectedTab
        {
            get { lock (_gate) return _selectedTab; }
        }

        /// <summary>The main screen (MainViewModel) when it is in the stack.</summary>
        public MainViewModel Main
        {
            get { lock (_gate) return (MainViewModel)_stack.FirstOrDefault(e => e.ViewModel is MainViewModel)?.ViewModel; }
        }

        /// <summary>True when the main screen is the top activity, so its tabs can be picked.</summary>
        public bool MainOnTop
        {
            get { lock (_gate) return MainIndex() >= 0 && TopActivity() == MainActivity; }
        }

        /// <summary>The overlay shown over the current content (a login prompt, ...), or null.</summary>
        public BaseOverlay Overlay
        {
            get { lock (_gate) return _overlay; }
        }

        /// <summary>The activity (Android container) a view model's screen lives in.</summary>
        public static string ActivityOf(Type viewModelType)
        {
            if (viewModelType == typeof(MainViewModel) || TabTitles.ContainsKey(viewModelType))
                return MainActivity;
            if (viewModelType == typeof(LoginViewModel))
                return "Login";
            if (viewModelType == typeof(TermsConditionViewModel))
                return "TermsCondition";
            if (viewModelType == typeof(InvoicePdfViewModel))
                return "InvoicePdf";

            var space = viewModelType.Namespace ?? string.Empty;
            if (space.StartsWith("Selnoren.Core.ViewModels.Registration", StringComparison.Ordinal))
                return "Register";
            if (space.StartsWith("Selnoren.Core.ViewModels.Main", StringComparison.Ordinal))
                return MainActivity;
            return viewModelType.Name;
        }

        public Task<bool> Show(MvxViewModelRequest request)
        {
            var viewModel = request is MvxViewModelInstanceRequest instanceRequest
                ? instanceRequest.ViewModelInstance
                : Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null);
            var type = viewModel.GetType();

            Transition transition;
            lock (_gate)
            {
                // StartStopFragment and NearbySearchMapFragment pick their presentation per request: with a location
                // parameter or preloaded locations they are pushed as a page in the main screen, else they fill the tab.
                var page = viewModel is StartStopViewModel { LocationFromParameter: true } || viewModel is NearbySearchMapViewModel { PreloadedLocations: not null };
                if (TabTitles.ContainsKey(type) && MainIndex() >= 0 && !page)
                {
                    // A bottom navigation item; it is shown when selected.
                    var same = _tabs.FindIndex(t => t.GetType() == type);
                    if (same >= 0)
                    {
                        var old = _tabs[same];
                        _tabs[same] = viewModel;
                        if (_selectedTab == old)
                        {
                            _selectedTab = null;
                        }
                    }
                    else
                    {
                        _tabs.Add(viewModel);
                    }
                    _version++;
                    transition = null;
                }
                else
                {
                    transition = Begin();
                    var topActivity = TopActivity();

                    if (viewModel is MainViewModel && topActivity == "Login")
                    {
                        // The main activity replaces the log-in activity.
                        transition.Removed.AddRange(PopActivity());
                    }
                    else if (viewModel is LoginViewModel login && login.LoginType != LoginType.Portal && login.LoginType != LoginType.Back
                             && topActivity == MainActivity && MainIndex() >= 0)
                    {
                        // The log-in activity replaces the main activity; in Back mode it stays below, as the log-in
                        // closes itself to return to it.
                        transition.Removed.AddRange(PopActivity());
                    }

                    _stack.Add(new Entry { ViewModel = viewModel, Activity = ActivityOf(type) });
                }
            }

            if (transition != null)
            {
                Finish(transition);
            }
            else
            {
                OnChanged();
            }
            return Task.FromResult(true);
        }

        public Task<bool> Close(IMvxViewModel viewModel)
        {
            Transition transition;
            lock (_gate)
            {
                var index = _stack.FindIndex(e => e.ViewModel == viewModel);
                if (index < 0 || _stack.Count <= 1)
                {
                    return Task.FromResult(false);
                }

                transition = Begin();
                var removeFrom = index;
                if (viewModel is MainViewModel)
                {
                    // Closing the main activity takes the screens stacked in it along.
                    while (removeFrom + 1 < _stack.Count && _stack[removeFrom + 1].Activity == MainActivity)
                    {
                        removeFrom++;
                    }
                    transition.Removed.AddRange(RemoveRange(index, removeFrom - index + 1));
                }
                else
                {
                    transition.Removed.AddRange(RemoveRange(index, 1));
                }
            }

            Finish(transition);
            return Task.FromResult(true);
        }

        public Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            Transition transition;
            lock (_gate)
            {
                if (hint is CloseStackPresentationHint)
                {
                    if (_stack.Count == 0)
                    {
                        return Task.FromResult(false);
                    }
                    transition = Begin();
                    transition.Removed.AddRange(PopActivity());
                }
                else if (hint is MvxPagePresentationHint pageHint && MainIndex() >= 0 && TopActivity() == MainActivity)
                {
                    var tab = _tabs.FindIndex(t => t.GetType().IsEquivalentTo(pageHint.ViewModel));
                    if (tab < 0)
                    {
                        return Task.FromResult(true);
                    }
                    transition = SelectTabLocked(tab);
                }
                else
                {
                    return Task.FromResult(false);
                }
            }

            Finish(transition);
            return Task.FromResult(true);
        }

        /// <summary>Picks a tab of the main screen, as a tap on the bottom navigation. False when there is no such tab.</summary>
        public bool SelectTab(int index)
        {
            Transition transition;
            lock (_gate)
            {
                if (MainIndex() < 0 || TopActivity() != MainActivity || index < 0 || index >= _tabs.Count)
                {
                    return false;
                }
                transition = SelectTabLocked(index);
            }

            Finish(transition);
            return true;
        }

        /// <summary>
        /// The phone's back button: hides an overlay, or lets the screen handle it (as 006's fragments that override
        /// OnBackPressed), or drops the top screen. False when the top screen is the first one (the app would close).
        /// </summary>
        public bool Back()
        {
            IMvxViewModel top;
            lock (_gate)
            {
                if (_overlay != null)
                {
                    _overlay = null;
                    _version++;
                    top = null;
                }
                else
                {
                    top = VisibleContent();
                }
            }

            if (top == null)
            {
                OnChanged();
                return true;
            }

            var handler = BackHandler(top);
            if (handler != null)
            {
                Context.Run(() => handler.Execute(null));
                return true;
            }

            Transition transition;
            lock (_gate)
            {
                if (_stack.Count <= 1 || _stack[_stack.Count - 1].ViewModel is MainViewModel)
                {
                    return false;
                }
                transition = Begin();
                transition.Removed.AddRange(RemoveRange(_stack.Count - 1, 1));
            }

            Finish(transition);
            return true;
        }

        /// <summary>Ends every screen (disappearing, destroyed), so their timers stop.</summary>
        public void Shutdown()
        {
            Transition transition;
            lock (_gate)
            {
                transition = Begin();
                transition.Removed.AddRange(RemoveRange(0, _stack.Count));
            }
            Finish(transition);
        }

        /// <summary>The tasks the screens are still running: the main screen's tab set-up and each shown view model's TaskNotifier.</summary>
        public IReadOnlyList<Task> PendingTasks()
        {
            lock (_gate)
            {
                _pending.RemoveAll(t => t.IsCompleted);
                var tasks = _pending.ToList();
                foreach (var viewModel in _stack.Select(e => e.ViewModel).Concat(_tabs))
                {
                    var task = (viewModel as BaseViewModel)?.TaskNotifier?.TaskCompleted;
                    if (task != null && !task.IsCompleted)
                    {
                        tasks.Add(task);
                    }
                }
                return tasks;
            }
        }

        /// <summary>
        /// The shown screens opened for a result (ValidatePhoneNumberViewModel): the command that opened each one waits
        /// for it until it closes, which is the user's turn, not the app's work.
        /// </summary>
        private int AwaitedResults()
        {
            lock (_gate)
                return _stack.Count(e => e.ViewModel.GetType().GetProperty("CloseCompletionSource")?.GetValue(e.ViewModel) is TaskCompletionSource<object> result
                                         && !result.Task.IsCompleted);
        }

        /// <summary>Waits until the app has settled: no async void method running, no queued continuation, no pending task.</summary>
        public async Task WaitForIdleAsync(TimeSpan? timeout = null)
        {
            var deadline = DateTime.UtcNow + (timeout ?? TimeSpan.FromSeconds(60));
            var quiet = 0;
            while (true)
            {
                var tasks = PendingTasks();
                if (tasks.Count == 0 && !Context.IsBusyBesides(AwaitedResults()))
                {
                    if (++quiet >= 3)
                    {
                        return;
                    }
                    await Task.Delay(15).ConfigureAwait(false);
                    continue;
                }

                quiet = 0;
                if (DateTime.UtcNow > deadline)
                {
                    throw new TimeoutException($"The app did not settle: {tasks.Count} task(s) pending, busy={Context.IsBusy}, top={Top?.GetType().Name}");
                }

                if (tasks.Count > 0)
                {
                    await Task.WhenAny(Task.WhenAll(tasks), Task.Delay(100)).ConfigureAwait(false);
                }
                else
                {
                    await Task.Delay(10).ConfigureAwait(false);
                }
            }
        }

        #region transitions

        private class Transition
        {
            public List<IMvxViewModel> Before;
            public readonly List<Entry> Removed = new List<Entry>();
            public readonly List<IMvxViewModel> RemovedTabs = new List<IMvxViewModel>();
            public IMvxViewModel Reshown;
        }

        // With _gate held.
        private Transition Begin()
        {
            return new Transition { Before = Visible() };
        }

        /// <summary>Runs the life cycle between what was visible and what is visible now.</summary>
        private void Finish(Transition transition)
        {
            List<IMvxViewModel> after;
            List<IMvxViewModel> toCreate;
            lock (_gate)
            {
                if (transition.Removed.Any(e => e.ViewModel is MainViewModel))
                {
                    transition.RemovedTabs.AddRange(_tabs);
                    _tabs.Clear();
                    _selectedTab = null;
                }
                if (transition.Before.SequenceEqual(Visible()) && transition.Removed.Count == 0 && transition.Reshown == null)
                {
                    _version++;
                    after = null;
                    toCreate = null;
                }
                else
                {
                    _overlay = null;
                    _version++;
                    after = Visible();
                    toCreate = after.Where(v => !_created.Contains(v)).ToList();
                    foreach (var viewModel in toCreate)
                    {
                        _created.Add(viewModel);
                    }
                }
            }

            if (after != null)
            {
                var disappearing = transition.Before.Where(v => !after.Contains(v) || v == transition.Reshown).ToList();
                var appearing = after.Where(v => !transition.Before.Contains(v) || v == transition.Reshown).ToList();

                foreach (var viewModel in disappearing)
                    Context.Run(() => viewModel.ViewDisappearing());
                foreach (var viewModel in toCreate)
                {
                    Bind(viewModel);
                    Context.Run(() => viewModel.ViewCreated());
                    if (viewModel is MainViewModel main)
                    {
                        // MainActivity.OnCreate: the tabs are opened.
                        var task = Context.Run(() => main.ShowInitialViewModelsCommand.ExecuteAsync());
                        lock (_gate)
                            _pending.Add(task);
                    }
                }
                foreach (var viewModel in appearing)
                    Context.Run(() => viewModel.ViewAppearing());
                foreach (var viewModel in disappearing)
                    Context.Run(() => viewModel.ViewDisappeared());
                foreach (var viewModel in appearing)
                    Context.Run(() => viewModel.ViewAppeared());
                // The map fragments (LocationMapFragment, BaseMapFragment) announce their map once it is ready (OnMapReady).
                foreach (var viewModel in appearing.Where(v => v is LocationMapViewModel || v is BaseMapViewModel))
                    Context.Run(() => Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new MapInitMessageModel(viewModel)));
            }

            foreach (var viewModel in transition.Removed.Select(e => e.ViewModel).Concat(transition.RemovedTabs))
            {
                bool created;
                lock (_gate)
                    created = _created.Remove(viewModel);
                if (created)
                {
                    Context.Run(() => viewModel.ViewDestroy(true));
                }
                IDisposable printToken;
                lock (_gate)
                    _messageTokens.Remove(viewModel, out printToken);
                printToken?.Dispose();
            }

            OnChanged();
        }

        // With _gate held.
        private Transition SelectTabLocked(int index)
        {
            var transition = Begin();
            var main = MainIndex();
            transition.Removed.AddRange(RemoveRange(main + 1, _stack.Count - main - 1));
            var tab = _tabs[index];
            if (_selectedTab == tab)
            {
                // The selected tab again: its content is shown anew.
                transition.Reshown = tab;
            }
            _selectedTab = tab;
            return transition;
        }

        // With _gate held: the screens of the top activity, removed.
        private List<Entry> PopActivity()
        {
            if (_stack.Count == 0)
            {
                return new List<Entry>();
            }
            var activity = _stack[_stack.Count - 1].Activity;
            var from = _stack.Count - 1;
            while (from > 0 && _stack[from - 1].Activity == activity)
            {
                from--;
            }
            return RemoveRange(from, _stack.Count - from);
        }

        // With _gate held.
        private List<Entry> RemoveRange(int index, int count)
        {
            var removed = _stack.GetRange(index, count);
            _stack.RemoveRange(index, count);
            return removed;
        }

        // With _gate held.
        private int MainIndex()
        {
            return _stack.FindIndex(e => e.ViewModel is MainViewModel);
        }

        // With _gate held.
        private string TopActivity()
        {
            return _stack.Count == 0 ? null : _stack[_stack.Count - 1].Activity;
        }

        // With _gate held: the view models whose views are on the screen (the activity's own and its content).
        private List<IMvxViewModel> Visible()
        {
            var visible = new List<IMvxViewModel>();
            if (_stack.Count == 0)
            {
                return visible;
            }

            var top = _stack[_stack.Count - 1];
            var main = MainIndex();
            if (top.Activity == MainActivity && main >= 0)
            {
                visible.Add(_stack[main].ViewModel);
                if (top.ViewModel is MainViewModel)
                {
                    if (_selectedTab != null)
                        visible.Add(_selectedTab);
                }
                else
                {
                    visible.Add(top.ViewModel);
                }
            }
            else
            {
                visible.Add(top.ViewModel);
            }
            return visible;
        }

        // With _gate held.
        private IMvxViewModel VisibleContent()
        {
            if (_stack.Count == 0)
            {
                return null;
            }
            var top = _stack[_stack.Count - 1].ViewModel;
            return top is MainViewModel && _selectedTab != null ? _selectedTab : top;
        }

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region view bindings

        /// <summary>The back handling of 006's fragments that override OnBackPressed.</summary>
        private static ICommand BackHandler(IMvxViewModel viewModel)
        {
            switch (viewModel)
            {
                case LanguageViewModel language:
                    return language.CloseCommand;
                case SubscriptionInfoEditViewModel subscriptionInfoEdit:
                    return subscriptionInfoEdit.CloseCommand;
                case ValidatePhoneNumberViewModel validatePhoneNumber:
                    return validatePhoneNumber.CloseCommandWithResult;
                case LocationMapViewModel locationMap:
                    if (locationMap.MapPhotoViewerVisible || locationMap.PhotoViewerVisible)
                        return locationMap.HideFullscreenPhotoCommand;
                    if (locationMap.LocationDetailVisible)
                        return locationMap.BackCommand;
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>What 006's BaseFragment binds: overlays, dialog requests and the language change.</summary>
        private void Bind(IMvxViewModel viewModel)
        {
            if (!(viewModel is BaseViewModel baseViewModel))
            {
                return;
            }
            lock (_gate)
            {
                if (!_bound.Add(viewModel))
                {
                    return;
                }
            }

            baseViewModel.OverlayInteraction.Requested += (sender, args) => OnOverlay(viewModel, args.Value);
            baseViewModel.DialogInteraction.Requested += (sender, args) => OnDialog(args.Value);
            baseViewModel.LanguageInteraction.Requested += (sender, args) => HostDevice.WriteLine("[language] the tab titles are translated again");

            if (viewModel is InvoicePdfViewModel invoicePdf)
            {
                // InvoicePdfActivity: the shown PDF goes to the printer when a PrintMessageModel arrives.
                var token = Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<PrintMessageModel>(
                    message => HostDevice.WriteLine($"[print] {invoicePdf.GetTitle()} ({invoicePdf.Pdf?.Length ?? 0} bytes)"));
                lock (_gate)
                    _messageTokens[viewModel] = token;
            }

            if (viewModel is LocationMapViewModel locationMap)
            {
                // LocationMapFragment: a SearchArea message searches the map's visible area, here around the device's
                // position (SELNOREN_DEVICE_LOCATION), or the whole world when the device knows none.
                var token = Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<MapDelegateMessageModel>(message =>
                {
                    if (message.Sender == locationMap && message.Type == MapDelegateType.SearchArea)
                    {
                        var position = Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync().Result;
                        var center = position == null ? new SearchInAreaParam.LatLng(0, 0) : new SearchInAreaParam.LatLng(position.Latitude, position.Longitude);
                        var span = position == null ? 180 : 0.5;
                        locationMap.SearchInAreaCommand.Execute(new SearchInAreaParam(center,
                            new SearchInAreaParam.LatLng(center.Lat + span / 2, center.Lng + span),
                            new SearchInAreaParam.LatLng(center.Lat - span / 2, center.Lng - span)));
                    }
                });
                lock (_gate)
                    _messageTokens[viewModel] = token;
            }
        }

        private void OnOverlay(IMvxViewModel viewModel, BaseOverlay overlay)
        {
            lock (_gate)
            {
                if (!Visible().Contains(viewModel))
                {
                    return;
                }
                _overlay = overlay is ClearOverlays ? null : overlay;
                _version++;
            }
            if (!(overlay is ClearOverlays))
            {
                HostDevice.WriteLine($"[overlay] {HostDevice.OneLine(overlay.Message)} [{overlay.ButtonText}] (run overlay)");
            }
            OnChanged();
        }

        private static void OnDialog(Dialog model)
        {
            var buttons = new List<string>();
            var negative = !string.IsNullOrEmpty(model.NeutralButton);
            var positive = !string.IsNullOrEmpty(model.PositiveButton);
            if (negative)
                buttons.Add(model.NeutralButton);
            if (positive)
                buttons.Add(model.PositiveButton);

            var head = string.IsNullOrEmpty(model.Title) ? model.Message : $"{model.Title}: {model.Message}";
            if (!string.IsNullOrEmpty(model.InputPlaceHolder))
            {
                // A dialog with a number field: the answer is the number (the positive button); an empty line presses the other.
                HostDevice.WriteLine($"[dialog] {HostDevice.OneLine(head)} (type {model.InputPlaceHolder} for {model.PositiveButton}; empty line = {model.NeutralButton})");
                var text = HostDevice.ReadAnswer("input> ");
                if (!string.IsNullOrEmpty(text) && positive)
                {
                    model.InputAction?.Invoke(text.Trim());
                }
                return;
            }

            if (buttons.Count == 0)
            {
                HostDevice.WriteLine($"[dialog] {HostDevice.OneLine(head)}");
                return;
            }
            if (buttons.Count == 1)
            {
                HostDevice.WriteLine($"[dialog] {HostDevice.OneLine(head)} [{buttons[0]}]");
                model.Action?.Invoke(positive);
                return;
            }

            var chosen = HostDevice.Choose("dialog", model.Title, model.Message, buttons, 0);
            model.Action?.Invoke(chosen == 1);
        }

        #endregion
    }
}
