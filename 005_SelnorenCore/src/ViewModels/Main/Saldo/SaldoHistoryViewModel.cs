/*
 * Loads the prepaid balance mutations each time the view appears and groups them into list
 * sections for a history screen. Each section covers one month-and-year label. The load runs in a
 * notify task, and failures are routed to the inherited exception handler. The finished list is
 * published through Sections, which raises a change notification for the bound view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Extensions;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Models.UI.Menu;

namespace Selnoren.Core.ViewModels.Main.Saldo
{
    public class SaldoHistoryViewModel : BaseViewModel
    {
        private List<Section> _sections;

        public override void ViewAppearing()
        {
            base.ViewAppearing();

            TaskNotifier = SyterelNotifyTask.Create(async () =>
                {
                    // The whole list is sorted newest first before grouping. GroupBy keeps keys in
                    // the order they are first met, so the month sections also come out newest
                    // first.
                    var mutations = (await AccountService.GetPrepaidMutationsAsync()).OrderByDescending(x => x.MutationDateTime).ToList();
                    var rows = new List<Section>();
                    // The key is the Unix timestamp turned into a date and formatted as month and
                    // year; the same text becomes the section title.
                    foreach (var groupByDate in mutations.GroupBy(x => x.MutationTimestamp.UnixToDateTime().FormatMonthYear()))
                    {
                        // Mutations inside one month are ordered newest first and each one is
                        // wrapped in a PrepaidModel row.
                        var items = groupByDate.ToList().OrderByDescending(x => x.MutationDateTime).ToList();
                        var list = new List<PrepaidModel>();
                        foreach (var mutation in items)
                        {
                            list.Add(new PrepaidModel(mutation));
                        }
                        rows.Add(new Section()
                        {
                            Title = groupByDate.Key,
                            Items = list
                        });
                    }
                    // Sections is replaced in one assignment after every group is built, so the
                    // view gets a single change notification rather than one per month.
                    Sections = rows;
                },
                HandleExceptionAsync);
        }
        
        /// <summary>
        /// The setter always raises PropertyChanged, even when the same list is assigned again.
        /// </summary>
        public List<Section> Sections
        {
            get { return _sections; }
            set
            {
                _sections = value;
                RaisePropertyChanged(() => Sections);
            }
        }

        public override string GetTitle()
        {
            return "TitleSaldoHistory".Localize();
        }

        public override IList<MenuItem> GetMenuItems()
        {
            var list = new List<MenuItem>()
            {
                new MenuItem()
                {
                    Command = CloseCommand,
                    TranslationKey = "Close",
                    Icon = MenuItemIcon.Back,
                    IOSPosition = IOSPosition.Left,
                    AccessibilityIdentifier = "Nav_Btn_Back"
                },
            };
            return list;
        }
    }
}
