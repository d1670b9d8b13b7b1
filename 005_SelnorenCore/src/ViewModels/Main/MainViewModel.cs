/*
 * Sets up the main screen once its parameters arrive. Prepare copies the two flags, and the bundle
 * methods keep the parameter as JSON so it survives a state reload. ShowInitialViewModelsCommand
 * navigates to the child view models together, then picks which page to present from the flags and
 * any saved account. Each time the view appears it checks the subscription's terms answer, a
 * pending temporary service point and, on Android, a one-time analytics question.
 */
using MvvmCross.Binding.Attributes;
using MvvmCross.Presenters.Hints;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Core.ViewModels.Login;
using Selnoren.Core.ViewModels.Main.History;
using Selnoren.Core.ViewModels.Main.Location;
using Selnoren.Core.ViewModels.Main.Location.OldFlow.Map;
using Selnoren.Core.ViewModels.Main.Saldo;
using Selnoren.Core.ViewModels.Main.Settings;
using Selnoren.Core.ViewModels.Main.StartStop;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using MvvmCross;
using Selnoren.Core.Extensions;
using Selnoren.Core.Services.Interfaces;
using Newtonsoft.Json;

namespace Selnoren.Core.ViewModels.Main
{
    public class MainViewModel
     : BaseViewModel, IMvxViewModel<MainViewParams>
    {
        /// <summary>
        /// Kept whole so SaveStateToBundle can serialize it; the two flags below are the copies
        /// that ShowInitialViewModelsAsync reads.
        /// </summary>
        private MainViewParams _parameter;
        private bool _saldoEnabled;
        private bool _hasTransactions;

        public MainViewModel(IAppSettings appSettings)
        {
            _appSettings = appSettings;
            ShowInitialViewModelsCommand = new MvxAsyncCommand(ShowInitialViewModelsAsync);
        }

        public IMvxAsyncCommand ShowInitialViewModelsCommand { get; }

        public void Prepare(MainViewParams parameter)
        {
            _parameter = parameter;
            _saldoEnabled = parameter.SaldoEnabled;
            _hasTransactions = parameter.HasTransactions;
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            // Bundle data holds strings, so the parameter goes in as JSON; ReloadFromBundle parses
            // it and runs Prepare again, which restores the flags too.
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_parameter);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            Prepare(JsonConvert.DeserializeObject<MainViewParams>(state.Data["parameter"]));
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();

            try
            {
                var newtc = await AccountService.GetSubscriptionAsync();

                // Any answer other than ACCEPTED sends the user to the terms screen, with the
                // fetched subscription, before the other checks run.
                if (newtc.TcAcceptedAnswerEnum != ETCVersionAcceptedState.ACCEPTED)
                {
                    await this.NavigateAsync<TermsConditionViewModel, Apps.Domain.API.Subscription>(newtc);
                }

                // A stored temporary service point id switches the visible page to the location
                // map.
                if (LocalStorage.Get<string>(Keys.TempServicePointId) != null)
                {
                    await ChangePresentationAsync(new MvxPagePresentationHint(typeof(LocationMapViewModel)));
                }

                // ANALYTICS
                if (DeviceInfo.Platform == DevicePlatform.Android && !LocalStorage.Get<bool>(Keys.AnalyticsFirstQuestion))
                {
                    // The flag is written before the dialog is shown, so the question is asked
                    // only once even if it is dismissed; only the accept callback turns analytics
                    // on.
                    LocalStorage.Set(Keys.AnalyticsFirstQuestion, true);

                    DialogService.AlertTracking("QuestionAnalyticsLogin".Localize(), async () =>
                        {
                            Mvx.IoCProvider.Resolve<IAnalyticsService>().SetEnabled(true);
                            LocalStorage.Set(Keys.AnalyticsEnabled, true);
                        });
                }
            }
            catch (Exception)
            {
            }
        }

        private async Task ShowInitialViewModelsAsync()
        {
            // All navigations start at once and are awaited together. The location entry depends
            // on HasNewLocationFlow, and Saldo is added before Settings only when enabled.
            var tasks = new List<Task>
            {
                _mvxNavigationService.Navigate<StartStopViewModel>(),
                _appSettings.HasNewLocationFlow ? _mvxNavigationService.Navigate<LocationMapViewModel>() : _mvxNavigationService.Navigate<NearbySearchMapViewModel>(),
                _mvxNavigationService.Navigate<HistoryViewModel>()
            };

            if (_saldoEnabled)
            {
                tasks.Add(_mvxNavigationService.Navigate<SaldoViewModel>());
            }

            tasks.Add(_mvxNavigationService.Navigate<SettingsViewModel>());
            await Task.WhenAll(tasks);

       
            var account = await LocalStorage.GetSavedAccountAsync();
            var savedLocationId = account?.LocationExternalId;

            // Users with transactions or a saved location id start on StartStop, otherwise on the
            // map of the active flow. Example: HasTransactions false and no saved account gives a
            // null id, so the map is shown.
            if (_hasTransactions || !string.IsNullOrWhiteSpace(savedLocationId))
            {
                await ChangePresentationAsync(new MvxPagePresentationHint(typeof(StartStopViewModel)));
            }
            else
            {
                if (_appSettings.HasNewLocationFlow)
                {
                  await ChangePresentationAsync(new MvxPagePresentationHint(typeof(LocationMapViewModel)));
                }
                else
                {
                  await ChangePresentationAsync(new MvxPagePresentationHint(typeof(NearbySearchMapViewModel)));
                }
            }
        }
    }

    /// <summary>
    /// Navigation parameter for MainViewModel; it is serialized to JSON when state is saved.
    /// </summary>
    public class MainViewParams
    {
        public bool HasTransactions { get; set; }
        public bool SaldoEnabled { get; set; }
    }
}
