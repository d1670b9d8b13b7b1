/*
 * Lists the account's transactions and reservations in sections: active transactions, then
 * reservations, then finished transactions grouped by the month they started. ViewAppeared shows a
 * login overlay when no account is saved. Otherwise it calls Refresh to load the first page of 50,
 * and on iOS it also subscribes to load-more messages. LoadMoreAsync fetches further pages through
 * GetOldSessionsAsync and merges them into existing sections by title. A 30-second timer runs
 * while the view is shown and refreshes the list once an active transaction's stop window has
 * passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Database;
using Selnoren.Apps.Domain.Extensions;
using Selnoren.Core.Enums;
using Selnoren.Core.Extensions;
using Selnoren.Core.Messages;
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Models.Overlays;
using Selnoren.Core.Services.Interfaces.API;
using Selnoren.Core.ViewModels.Login;
using Selnoren.Core.ViewModels.Main.StartStop;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Xamarin.Essentials;

namespace Selnoren.Core.ViewModels.Main.History
{
    public class HistoryViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved from the IoC container when the view model is created, not injected through the
        /// constructor.
        /// </summary>
        private IMvxMessenger _mvxMessenger = MvvmCross.Mvx.IoCProvider.Resolve<IMvxMessenger>();
        
        /// <summary>
        /// Offset of the last page requested. Refresh resets it to 0 and GetOldSessionsAsync
        /// advances it by one page.
        /// </summary>
        private int _currentAmount;
        private const int AmountToRetrieve = 50;
        /// <summary>
        /// Refresh sets this to true. It becomes false once a page comes back empty.
        /// </summary>
        public bool CanLoadMore { get; private set; }
        private readonly IReservationService _reservationService;
        private MvxSubscriptionToken _tokenLoadMoreHistory;

        private List<Section> _sections;
        /// <summary>
        /// Holds the active transactions from the last Refresh. CheckStoppability reads it on each
        /// timer tick.
        /// </summary>
        private List<Transaction> _activeTransactions = new List<Transaction>();

        private Timer _stoppabilityRefreshTimer;

        public HistoryViewModel(IReservationService reservationService)
        {
            _reservationService = reservationService;

            // System.Timers.Timer raises Elapsed on a thread-pool thread, so CheckStoppability,
            // and any Refresh it starts, run off the UI thread.
            _stoppabilityRefreshTimer = new Timer(30000); // Every 30 seconds
            _stoppabilityRefreshTimer.Elapsed += (s, e) =>
            {
                CheckStoppability();
            };
        }
        
        public override async void ViewAppeared()
        {
            base.ViewAppeared();
            var account = await LocalStorage.GetSavedAccountAsync();
            // Without a saved account the overlay offers a login and returns early. The list is
            // not loaded and the timer is not started.
            if (account == null)
            {
                OverlayInteraction.Raise(new LoginOverlay
                {
                    Message = "YouMustBeLoggedInToViewHistory".Localize(),
                    ButtonText = "Login".Localize(),
                    Command = new MvxCommand(async () =>
                    {
                        await NavigateAsync<LoginViewModel, LoginType>(LoginType.Back);
                    })
                });
                return;
            }
            
            // Once an account exists, any overlay still showing, such as the login prompt, is
            // removed.
            OverlayInteraction.Raise(new ClearOverlays());
            
            Refresh();
            
            // On iOS a StopLoadingHistory message with LoadMore true is published, and load-more
            // requests are routed to LoadMoreAsync. The token is kept so ViewDisappearing can undo
            // the subscription made on each appearance.
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                _mvxMessenger.Publish(new StopLoadingHistory(this)
                {
                    LoadMore = true
                });
                
                _tokenLoadMoreHistory = _mvxMessenger.Subscribe<LoadMoreHistoryMessage>(async obj => 
                {
                    await LoadMoreAsync();
                });
            }
            
            _stoppabilityRefreshTimer?.Start();
        }
        
        public override void ViewDisappearing()
        {
            // The timer is stopped first so no refresh fires while the view goes away.
            _stoppabilityRefreshTimer?.Stop();
            
            base.ViewDisappearing();
            
            if (DeviceInfo.Platform == DevicePlatform.iOS && _tokenLoadMoreHistory != null)
            {
                _mvxMessenger.Unsubscribe<LoadMoreHistoryMessage>(_tokenLoadMoreHistory);
            }
        }
        
        private void Refresh()
        {
            // Rebuilds every section from scratch and resets paging, so later LoadMoreAsync calls
            // continue from the first page.
            TaskNotifier = SyterelNotifyTask.Create(async () =>
                {
                    _currentAmount = 0;
                    CanLoadMore = true;
                    
                    var sections = new List<Section>();
                    
                    var account = await LocalStorage.GetSavedAccountAsync();
                    // With no account, the method returns before any fetch and Sections keeps its
                    // previous value.
                    if (account == null)
                    {
                        return;
                    }
                    
                    // The active list, the first history page and the reservations are awaited one
                    // after another, not in parallel.
                    _activeTransactions = await AccountService.GetSubscriptionTransactionsAsync(active: true);
                    
                    var old = await AccountService.GetSubscriptionTransactionsAsync(0, AmountToRetrieve);   
                    
                    var reservations = await _reservationService.GetSubscriptionReservationsAsync(account.SubscriptionId);

                    if (_activeTransactions.Any())
                    {
                        sections.Add(new Section
                        {
                            Title = "Active".Localize(),
                            Items = _activeTransactions.Select(x => new HistoryModel(x)
                            {
                                ClickCommand = ClickCommand
                            }).ToList()
                        });
                    }
                    
                    if (reservations.Any())
                    {
                        sections.Add(new Section
                        {
                            Title = "Reservations".Localize(),
                            Items = reservations.Select(x => new HistoryModel(x)
                            {
                                ClickCommand = ClickCommand
                            }).ToList()
                        });
                    }
                        
                    // Running, waiting, unknown and start-failed sessions are left out of the
                    // month sections.
                    var oldResult = old
                        .Where(x => x.StateTranslation.TypeEnum != ESessionState.SESSION_ON
                                    && x.StateTranslation.TypeEnum != ESessionState.SESSION_WAIT_ON
                                    && x.StateTranslation.TypeEnum != ESessionState.Unknown
                                    && x.StateTranslation.TypeEnum != ESessionState.SESSION_WAIT_OFF
                                    && x.StateTranslation.TypeEnum != ESessionState.Start_failed)
                        .ToList();
                    
                    // A first page whose items are all filtered out also turns off further
                    // loading.
                    if (oldResult.Any())
                    {
                        // GroupBy keeps the order in which each month key first appears, so month
                        // sections follow the order of the returned page. Starts in two different
                        // months give two sections, each titled by FormatMonthYear.
                        sections.AddRange(oldResult.Select(x => new HistoryModel(x)
                            {
                                ClickCommand = ClickCommand
                            }
                        ).GroupBy(x => x.UnixStartDate.UnixToDateTime().FormatMonthYear()).Select(
                            group => new Section
                            {
                                Title = group.Key,
                                Items = group.ToList()
                            }));
                    }
                    else
                    {
                        CanLoadMore = false;
                    }
                    
                    // Sections is assigned only once, after all the fetches have finished.
                    Sections = sections;
                },
                HandleExceptionAsync
            );
        }

        private async Task<List<Section>> GetOldSessionsAsync()
        {
            // The offset is advanced before the fetch: 0, then 50, 100, and so on. It is rolled
            // back on failure, so the failed page is asked for again on the next call.
            _currentAmount += AmountToRetrieve;

            try
            {
                // Returns an empty list both when the server has no more items and when the fetch
                // fails.
                var old = await AccountService.GetSubscriptionTransactionsAsync(_currentAmount, AmountToRetrieve);
                
                if (!old.Any())
                {
                    CanLoadMore = false;
                    
                    // On iOS, listeners are told to stop loading because the history is exhausted.
                    if (DeviceInfo.Platform == DevicePlatform.iOS)
                    {
                        _mvxMessenger.Publish(new StopLoadingHistory(this)
                        {
                            LoadMore = false
                        });
                    }
                    return new List<Section>();
                }
                
                // A non-empty page whose items are all filtered out returns an empty list but
                // leaves CanLoadMore true.
                return old
                    .Where(x => x.StateTranslation.TypeEnum != ESessionState.SESSION_ON 
                                && x.StateTranslation.TypeEnum != ESessionState.SESSION_WAIT_ON
                                && x.StateTranslation.TypeEnum != ESessionState.Unknown
                                && x.StateTranslation.TypeEnum != ESessionState.SESSION_WAIT_OFF
                                && x.StateTranslation.TypeEnum != ESessionState.Start_failed)
                    .Select(x => new HistoryModel(x){
                        ClickCommand = ClickCommand
                    })
                    .GroupBy(x => x.UnixStartDate.UnixToDateTime().FormatMonthYear())
                    .Select(group => new Section
                    {
                        Title = group.Key,
                        Items = group.ToList()
                    }).ToList();
            }
            catch (Exception ex)
            {
                _currentAmount -= AmountToRetrieve;
                // HandleExceptionAsync is called without being awaited, so the empty result is
                // returned right away.
                HandleExceptionAsync(ex);
                return new List<Section>();
            }
        }
        
        /// <summary>
        /// Triggers a Refresh when an active transaction is Available or ApplicableTimeLimited, has
        /// a nonzero ApplicableUntilUnix, and its ApplicableUntilDate is already past. For example,
        /// a window ending at 12:00 is caught on the first tick after 12:00. One match is enough,
        /// so at most one Refresh runs per tick.
        /// </summary>
        private void CheckStoppability()
        {
            if (_activeTransactions == null || !_activeTransactions.Any())
            {
                return;
            }
            
            foreach (Transaction transaction in _activeTransactions)
            {
                if ((transaction.Stoppability.ValueEnum == ESessionStoppability.Available
                     || transaction.Stoppability.ValueEnum == ESessionStoppability.ApplicableTimeLimited)
                    && transaction.Stoppability.ApplicableUntilUnix > 0
                    && transaction.Stoppability.ApplicableUntilDate < DateTime.Now)
                {
                    Refresh();
                    return;
                }
            }
        }
        
        public List<Section> Sections
        {
            get => _sections;
            set
            {
                _sections = value;
                RaisePropertyChanged(() => Sections);
            }
        }
        
        /// <summary>
        /// Running or waiting transactions open TransactionDetailViewModel and other transactions
        /// open HistoryDetailViewModel. Rows without a transaction are treated as reservations.
        /// </summary>
        public IMvxCommand<HistoryModel> ClickCommand => new MvxCommand<HistoryModel>(async (obj) =>
        {
            if (obj.Transaction != null)
            {
                if (obj.Transaction.StateTranslation.TypeEnum == ESessionState.SESSION_ON
                    || obj.Transaction.StateTranslation.TypeEnum == ESessionState.SESSION_WAIT_ON)
                {
                    await NavigateAsync<TransactionDetailViewModel, Transaction>(obj.Transaction);
                }
                else
                {
                    await NavigateAsync<HistoryDetailViewModel, Transaction>(obj.Transaction);
                }
            }
            else
            {
                await NavigateAsync<Reservation.ReservationDetailViewModel, ReservationObject>(obj.Reservation);
            }
        });

        public async Task LoadMoreAsync()
        {
            // When paging is already exhausted, iOS listeners are told again to stop loading, so
            // repeated requests end cleanly.
            if (!CanLoadMore)
            {
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    _mvxMessenger.Publish(new StopLoadingHistory(this)
                    {
                        LoadMore = false
                    });
                }
                return;
            }

            // Until Refresh has shown the first page there is nothing to add more to.
            if (Sections == null)
                return;
            
            foreach (var section in await GetOldSessionsAsync())
            {
                // Titles are month labels, so a month split across two pages continues in the same
                // section. Months not yet shown are appended at the end.
                var item = Sections.FirstOrDefault(x => x.Title == section.Title);
                if (item != null)
                {
                    // The section's Items is replaced with a new combined list rather than
                    // appended to in place.
                    var existingItems = item.Items.ToList();
                    existingItems.AddRange(section.Items);
                    item.Items = existingItems;
                }
                else
                {
                    // Add new section
                    Sections.Add(section);
                }
            }
            
            // Sections was changed in place rather than reassigned, so its setter never ran and
            // the change must be raised by hand.
            await this.RaisePropertyChanged("Sections");
        }
        
        public override string GetTitle()
        {
            return "TabHistory".Localize();
        }
    }
}
