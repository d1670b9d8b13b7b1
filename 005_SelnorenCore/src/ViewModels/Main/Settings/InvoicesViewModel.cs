/*
 * Shows the account's invoices as rows that can be narrowed by a paid or not-paid filter and by a
 * search term on the invoice number. Prepare builds three filter buttons that all share
 * FilterCommand. ViewAppearing reloads the invoices each time the view appears, writes counts into
 * the button titles and resets to the All filter. Search rebuilds Invoices from the full list in
 * _allInvoices. The selected button is kept in _currentFilterTypeButton, which FilterCommand and
 * ViewAppearing both move and which Search reads together with SearchTerm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Enums;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.ViewModels.Main.Settings.Parameter;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Selnoren.Core.ViewModels.Main.Settings
{
    public class InvoicesViewModel : BaseViewModel
    {
        private FilterTypeButtonModel _allFilterTypeModel;
        private FilterTypeButtonModel _notPaidFilterTypeModel;
        private FilterTypeButtonModel _paidFilterTypeModel;
        /// <summary>
        /// _allInvoices holds every loaded row, while Invoices is the filtered view bound to the
        /// list; Search replaces Invoices with a new list instead of editing it.
        /// </summary>
        private List<InvoiceRowModel> _allInvoices;
        private List<InvoiceRowModel> _invoices;
        private string _searchTerm;
        /// <summary>
        /// Set to AllFilterTypeModel in Prepare, and Search dereferences it, so Prepare must run
        /// before ViewAppearing or any filter command.
        /// </summary>
        private FilterTypeButtonModel _currentFilterTypeButton;
        private Account _account;

        public override void Prepare()
        {
            base.Prepare();

            // Only the All button starts selected, and these titles carry no counts until
            // ViewAppearing replaces them.
            AllFilterTypeModel = new FilterTypeButtonModel
            {
                Title = "ShowAll".Localize(),
                FilterType = FilterType.All,
                IsSelected = true,
                ClickCommand = FilterCommand
            };

            PaidFilterTypeModel = new FilterTypeButtonModel
            {
                Title = "Paid".Localize(),
                FilterType = FilterType.Paid,
                ClickCommand = FilterCommand
            };

            NotPaidFilterTypeModel = new FilterTypeButtonModel
            {
                Title = "NotPaid".Localize(),
                FilterType = FilterType.NotPaid,
                ClickCommand = FilterCommand
            };

            _currentFilterTypeButton = AllFilterTypeModel;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // The account is fetched in the background through TaskNotifier, and failures go to
            // HandleExceptionAsync.
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                _account = await AccountService.GetAccountAsync();
            }, HandleExceptionAsync);
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();

            // Runs on every appearance, so coming back from the invoice detail view reloads the
            // list and the counts.
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                var invoices = await AccountService.GetAccountInvoicesAsync();

                // A null response leaves the previous list, counts and filter selection as they
                // were.
                if (invoices == null)
                    return;

                _allInvoices = invoices
                    .Select(x => new InvoiceRowModel(x, InvoiceClickCommand))
                    .ToList();

                // Set to the unfiltered list first; the Search call at the end narrows it again if
                // a search term is still set.
                Invoices = _allInvoices;
                
                AllFilterTypeModel.Title = $"{"ShowAll".Localize()}  {_allInvoices.Count}";

                // Counts come from the full list and ignore the search term. With 5 invoices, of
                // which 2 are PAID and 1 is Scheduled, the titles end in "  5", "  2" and "  1"
                // after the localized words.
                PaidFilterTypeModel.Title =
                    $@"{"Paid".Localize()}  {_allInvoices.Count(x =>
                        FilterState(x.InvoiceObject, FilterType.Paid))}";

                NotPaidFilterTypeModel.Title =
                    $@"{"NotPaid".Localize()}  {_allInvoices.Count(x =>
                        FilterState(x.InvoiceObject, FilterType.NotPaid))}";

                // Every reload returns to the "All" filter, and IsSelected is cleared on the button
                // that was current before.
                _currentFilterTypeButton.IsSelected = false;
                _currentFilterTypeButton = AllFilterTypeModel;
                _currentFilterTypeButton.IsSelected = true;
                
                // Raised explicitly because the titles and IsSelected were changed on the existing
                // button objects rather than through the property setters.
                RaisePropertyChanged("AllFilterTypeModel");
                RaisePropertyChanged("PaidFilterTypeModel");
                RaisePropertyChanged("NotPaidFilterTypeModel");

                Search();
            }, HandleExceptionAsync);
        }

        public string SearchPlaceHolder => "Search".Localize();

        public FilterTypeButtonModel AllFilterTypeModel
        {
            get => _allFilterTypeModel;
            set
            {
                _allFilterTypeModel = value;
                RaisePropertyChanged("AllFilterTypeModel");
            }
        }

        public FilterTypeButtonModel PaidFilterTypeModel
        {
            get => _paidFilterTypeModel;
            set
            {
                _paidFilterTypeModel = value;
                RaisePropertyChanged("PaidFilterTypeModel");
            }
        }

        public FilterTypeButtonModel NotPaidFilterTypeModel
        {
            get => _notPaidFilterTypeModel;
            set
            {
                _notPaidFilterTypeModel = value;
                RaisePropertyChanged("NotPaidFilterTypeModel");
            }
        }

        public List<InvoiceRowModel> Invoices
        {
            get => _invoices;
            set
            {
                _invoices = value;
                RaisePropertyChanged("Invoices");
            }
        }

        public string SearchTerm
        {
            get => _searchTerm;
            set
            {
                _searchTerm = value;
                // Search runs before the change is raised, so the list is already filtered when
                // the new term is announced.
                Search();
                RaisePropertyChanged("SearchTerm");
            }
        }

        private void Search()
        {
            // With no invoices loaded the shown list is left unchanged.
            if (_allInvoices == null || !_allInvoices.Any())
                return;

            // Both conditions must hold. The search is a case-sensitive ordinal substring match on
            // Number, so "12" matches "INV-0123" but "inv" does not.
            Invoices = _allInvoices.Where(x =>
                    FilterState(x.InvoiceObject, _currentFilterTypeButton.FilterType) &&
                    (string.IsNullOrEmpty(SearchTerm) || x.InvoiceObject.Number.Contains(SearchTerm)))
                .ToList();
        }

        /// <summary>
        /// Statuses in neither list return false for both Paid and NotPaid. Such invoices appear
        /// only under All, so the Paid and NotPaid counts need not add up to the All count.
        /// </summary>
        private bool FilterState(InvoiceObject invoice, FilterType filterType)
        {
            bool result;

            switch (filterType)
            {
                case FilterType.All:
                    result = true;
                    break;
                case FilterType.Paid:
                    result = invoice.ReceivableStatus.ValueEnum == Apps.Domain.Enumeration.InvoiceReceivableStatus.PartiallyPaid ||
                             invoice.ReceivableStatus.ValueEnum == Apps.Domain.Enumeration.InvoiceReceivableStatus.PAID ||
                             invoice.ReceivableStatus.ValueEnum == Apps.Domain.Enumeration.InvoiceReceivableStatus.Overdue ||
                             invoice.ReceivableStatus.ValueEnum == Apps.Domain.Enumeration.InvoiceReceivableStatus.Approved;

                    break;
                case FilterType.NotPaid:
                    result = invoice.ReceivableStatus.ValueEnum == Apps.Domain.Enumeration.InvoiceReceivableStatus.Scheduled ||
                             invoice.ReceivableStatus.ValueEnum == Apps.Domain.Enumeration.InvoiceReceivableStatus.ExpectedLate ||
                             invoice.ReceivableStatus.ValueEnum == Apps.Domain.Enumeration.InvoiceReceivableStatus.OutstandingBeforeDate;

                    break;
                default:
                    result = true;
                    break;
            }

            return result;
        }

        public IMvxCommand<FilterTypeButtonModel> FilterCommand => new MvxCommand<FilterTypeButtonModel>(x =>
        {
            // The old button is cleared before the new one is marked, so clicking the button that
            // is already selected leaves it selected.
            _currentFilterTypeButton.IsSelected = false;
            x.IsSelected = true;
            _currentFilterTypeButton = x;
            Search();

            RaisePropertyChanged("AllFilterTypeModel");
            RaisePropertyChanged("PaidFilterTypeModel");
            RaisePropertyChanged("NotPaidFilterTypeModel");
        });

        /// <summary>
        /// Passes the clicked row's InvoiceObject to InvoiceDetailViewModel as its navigation
        /// parameter.
        /// </summary>
        public IMvxCommand<InvoiceRowModel> InvoiceClickCommand => new MvxCommand<InvoiceRowModel>(async x =>
        {
            await NavigateAsync<InvoiceDetailViewModel, InvoiceDetailParameter>(new InvoiceDetailParameter
            {
                InvoiceObject = x.InvoiceObject
            });
        });

        /// <summary>
        /// A single back item bound to CloseCommand.
        /// </summary>
        public override IList<MenuItem> GetMenuItems() =>
            new List<MenuItem>
            {
                new MenuItem
                {
                    Command = CloseCommand,
                    TranslationKey = "Close",
                    Icon = MenuItemIcon.Back,
                    IOSPosition = IOSPosition.Left,
                    AccessibilityIdentifier = "Nav_Btn_Back"
                }
            };

        public override string GetTitle() => "Invoices".Localize();
    }
}
