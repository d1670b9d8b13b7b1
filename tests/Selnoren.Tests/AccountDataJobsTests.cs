using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using Selnoren.Core.ViewModels.Main.History;
using Selnoren.Core.ViewModels.Main.StartStop;
using Selnoren.Host;
using Xunit;

namespace Selnoren.Tests
{
    /// <summary>Jobs 17-22, 31, 35-38: reservations, history, prepaid, notifications, invoices, chat, feedback.</summary>
    public class AccountDataJobsTests
    {
        [Fact]
        public async Task ReserveATimeSlotOffersNoTakenSlotAndBooksOnTheServer()
        {
            await using var app = await AppSession.StartAsync(s => s.State.FindUser("demo").Subscription["locationExternalId"] = "LAUNDRY-1");
            await app.LogInAsync();
            var startStop = await ShowTab<StartStopViewModel>(app);
            await app.Run(startStop.ConnectorListCommand, startStop.ServiceModels.Single());
            var period = await OpenPeriod(app);
            var day = period.DayModels[1];
            await app.Run(period.DaySelectedCommand, day);
            await app.Run(period.TimeSelectedCommand, period.TimeModels.First(t => t.From.Hour == 10 && t.From.Minute == 0));
            Assert.True(period.NextEnabled);
            await app.Run(period.NextCommand);
            await app.Run(app.TopAs<ReservationConfirmationViewModel>().ConfirmCommand);

            var booked = Assert.Single(app.Server.State.Reservations);
            Assert.Equal("LAUNDRY-1", booked.LocationId);
            Assert.Equal(new DateTimeOffset(day.Date.AddHours(10)).ToUnixTimeSeconds(), booked.Start);
            Assert.IsType<HistoryViewModel>(app.Top);

            // The same slot again: the server's reservation blocks it, so Next stays off.
            period = await OpenPeriod(app);
            await app.Run(period.DaySelectedCommand, period.DayModels[1]);
            var taken = period.TimeModels.First(t => t.From.Hour == 10 && t.From.Minute == 0);
            Assert.False(taken.Selectable);
            await app.Run(period.TimeSelectedCommand, taken);
            Assert.False(period.NextEnabled);
        }

        private static async Task<ReservationPeriodViewModel> OpenPeriod(AppSession app)
        {
            if (!(app.Top is ConnectorListViewModel))
            {
                var startStop = await ShowTab<StartStopViewModel>(app);
                await app.Run(startStop.ConnectorListCommand, startStop.ServiceModels.Single());
            }
            var list = app.TopAs<ConnectorListViewModel>();
            Assert.True(list.MakeReservationVisible);
            await app.Run(list.MakeReservationCommand);
            return app.TopAs<ReservationPeriodViewModel>();
        }

        private static async Task<T> ShowTab<T>(AppSession app) where T : class, IMvxViewModel
        {
            var index = app.Presenter.Tabs.ToList().FindIndex(t => t is T);
            Assert.True(app.Presenter.SelectTab(index), typeof(T).Name + " is no tab");
            await HostSetup.WaitForIdleAsync();
            return app.TopAs<T>();
        }
    }
}
