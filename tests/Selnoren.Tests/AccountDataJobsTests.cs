/*
 * End-to-end tests that drive the app's view models against a test API server, covering
 * reservations, history, prepaid balance, notification settings, invoices, chat and feedback. Each
 * test starts an AppSession, sometimes seeds the server's ApiState first, and logs in. It then
 * moves between tabs and screens by running commands through the session and reads app.Top to find
 * the screen now shown. Assertions check both view-model state and the server's records, so a step
 * only counts when it reached the server. The private helpers at the end open tabs and screens,
 * seed records, cut the connection for a block of steps, and run async view-model methods followed
 * by a wait for idle work.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ApiServer;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Models.Settings;
using Selnoren.Core.ViewModels.Main.FeedBack;
using Selnoren.Core.ViewModels.Main.History;
using Selnoren.Core.ViewModels.Main.Reservation;
using Selnoren.Core.ViewModels.Main.Saldo;
using Selnoren.Core.ViewModels.Main.Settings;
using Selnoren.Core.ViewModels.Main.StartStop;
using Selnoren.Core.ViewModels.Main.StartStop.Parameters;
using Selnoren.Host;
using Xunit;

namespace Selnoren.Tests
{
    /// <summary>Reservations, history, prepaid, notifications, invoices, chat, feedback.</summary>
    public class AccountDataJobsTests
    {
        /// <summary>
        /// Makes the laundrette the preferred location through connector L-W1 and books 10:00 on
        /// the second listed day. It then checks that the same slot can no longer be chosen while
        /// 12:00 still books, leaving two reservations on the server and two in the history's
        /// Reservations section.
        /// </summary>
        [Fact]
        public async Task ReserveATimeSlotOffersNoTakenSlotAndBooksOnTheServer()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync();
            // The laundrette becomes the preferred location, by one of its machines.
            await app.Run((await ShowTab<StartStopViewModel>(app)).GoToPreferredLocationsCommand);
            // Check looks up the typed connector and Save stores its location; OpenPeriod later
            // calls Single on the start/stop services, so this location must offer exactly one
            // service.
            var preferred = app.TopAs<LocationViewModel>();
            await app.Do(() => preferred.ConnectorId = "L-W1");
            await app.Run(preferred.CheckCommand);
            await app.Run(preferred.SaveCommand);
            var period = await OpenPeriod(app);
            // DayModels[1] is the second day offered; the server's Start must be that date at
            // 10:00, turned into Unix seconds through DateTimeOffset.
            var day = period.DayModels[1];
            await app.Run(period.DaySelectedCommand, day);
            await app.Run(period.TimeSelectedCommand, period.TimeModels.First(t => t.From.Hour == 10 && t.From.Minute == 0));
            Assert.True(period.NextEnabled);
            await app.Run(period.NextCommand);
            await app.Run(app.TopAs<ReservationConfirmationViewModel>().ConfirmCommand);

            var booked = Assert.Single(app.Server.State.Reservations);
            Assert.Equal("LAUNDRY-1", booked.LocationId);
            Assert.Equal(new DateTimeOffset(day.Date.AddHours(10)).ToUnixTimeSeconds(), booked.Start);
            // After confirming, the app lands on the history tab.
            Assert.IsType<HistoryViewModel>(app.Top);

            // The same slot again: the server's reservation blocks it, so Next stays off.
            period = await OpenPeriod(app);
            await app.Run(period.DaySelectedCommand, period.DayModels[1]);
            var taken = period.TimeModels.First(t => t.From.Hour == 10 && t.From.Minute == 0);
            Assert.False(taken.Selectable);
            // Selecting the taken slot still runs the command, but Next must stay disabled so the
            // second booking cannot reuse it.
            await app.Run(period.TimeSelectedCommand, taken);
            Assert.False(period.NextEnabled);
            await app.Run(period.TimeSelectedCommand, period.TimeModels.First(t => t.From.Hour == 12 && t.From.Minute == 0));
            await app.Run(period.NextCommand);
            await app.Run(app.TopAs<ReservationConfirmationViewModel>().ConfirmCommand);
            Assert.Equal(2, app.Server.State.Reservations.Count);
            // The section is found by its localized title, so the count does not depend on section
            // order.
            Assert.Equal(2, app.TopAs<HistoryViewModel>().Sections.Single(x => x.Title == "Reservations".Localize()).Items.Count());
        }

        /// <summary>
        /// Seeds 50 finished sessions, a running one and a reservation, then checks paging,
        /// ordering and two kinds of detail. The past sections must hold 52 entries, which includes
        /// sessions the server held before seeding, such as the one on C-P1.
        /// </summary>
        [Fact]
        public async Task HistoryListsActiveAndPastSessionsAndReservationsLoadsMoreAndShowsADetail()
        {
            await using var app = await AppSession.StartAsync(s =>
            {
                var demo = s.State.FindUser("demo");
                // Start is 80 + 2·i hours ago, so i = 0 is the newest at 80 hours (on A-W1 with
                // pin 4711) and i = 49 the oldest at 178; each lasts one hour.
                for (var i = 0; i < 50; i++)
                    AddSession(s.State, demo, i == 0 ? "A-W1" : "A-E1", 80 + i * 2, 1, i == 0 ? "4711" : null);
                // Zero hours skips Finish, so this session stays running and belongs in the Active
                // section.
                AddSession(s.State, demo, "A-E2", 1, 0, null);
                AddReservation(s.State, demo, 2);
            });
            await app.LogInAsync();
            // The first page fails: more asked for then adds nothing, and the tab shown again loads it.
            await OfflineAsync(app, () => ShowTab<HistoryViewModel>(app));
            var history = app.TopAs<HistoryViewModel>();
            Assert.Null(history.Sections);
            await DoAsync(app, () => history.LoadMoreAsync());
            // Switching to another tab and back makes history load its first page again, now
            // online.
            await ShowTab<SaldoViewModel>(app);
            await ShowTab<HistoryViewModel>(app);
            Assert.Equal(new[] { "Active".Localize(), "Reservations".Localize() }, history.Sections.Take(2).Select(x => x.Title));
            Assert.True(history.CanLoadMore);

            // A failed page is asked for again.
            await OfflineAsync(app, () => DoAsync(app, () => history.LoadMoreAsync()));
            await DoAsync(app, () => history.LoadMoreAsync());
            var past = history.Sections.Skip(2).SelectMany(x => x.Items).Cast<HistoryModel>().ToList();
            Assert.Equal(52, past.Count);
            // Past entries must run newest start first across all past sections.
            Assert.Equal(past.OrderByDescending(x => x.UnixStartDate).Select(x => x.Transaction.SessionId), past.Select(x => x.Transaction.SessionId));
            await DoAsync(app, () => history.LoadMoreAsync());
            Assert.False(history.CanLoadMore);

            // The C-P1 session has one linked chat and cannot start another; the session with pin
            // codes has no chats and lists its single pin.
            await app.Run(history.ClickCommand, past.First(x => x.Transaction.ConnectorId == "C-P1"));
            Assert.Single(app.TopAs<HistoryDetailViewModel>().ChatObjects);
            Assert.False(app.TopAs<HistoryDetailViewModel>().CanStartChat);
            await app.Run(history.ClickCommand, past.First(x => x.Transaction.PinCodes.Any()));
            var detail = app.TopAs<HistoryDetailViewModel>();
            Assert.Empty(detail.ChatObjects);
            await app.Run(detail.PinCodesCommand);
            Assert.Equal("4711", app.TopAs<TransactionPincodesViewModel>().Sections[0].Items.OfType<ValueRowModel>().Single().Value);
        }

        /// <summary>
        /// Cancel asks for confirmation; the test relies on app.Answer giving the reply to the next
        /// dialog, where "1" declines and "2" accepts.
        /// </summary>
        [Fact]
        public async Task AReservationsDetailCancelsOnlyOnYes()
        {
            // Captured from the seeding callback so the test can watch the server's own record.
            ReservationRec reservation = null;
            await using var app = await AppSession.StartAsync(s => reservation = AddReservation(s.State, s.State.FindUser("demo"), 2));
            await app.LogInAsync();
            var history = await ShowTab<HistoryViewModel>(app);
            await app.Run(history.ClickCommand, history.Sections.Single(x => x.Title == "Reservations".Localize()).Items.Single());
            var detail = app.TopAs<ReservationDetailViewModel>();
            Assert.True(detail.CanCancel);

            app.Answer("1"); // No
            await app.Run(detail.CancelCommand);
            Assert.Equal(Names.ReservationCreated, reservation.State);
            Assert.True(detail.CanCancel);

            app.Answer("2"); // Yes
            await app.Run(detail.CancelCommand);
            Assert.True(reservation.Cancelled);
            Assert.False(detail.CanCancel);
            // Once cancelled, the detail must drop the cancel button row rather than only disable
            // it.
            Assert.Empty(detail.Sections[0].Items.OfType<ButtonActionRowModel>());
        }

        /// <summary>
        /// Starts with prepaid off for the demo account and activates it. It then checks the top-up
        /// amount stays within its limits: 10.00 is the minimum, and 19 presses of Plus end at
        /// 100.00, which reaches the browser as amount 10000 in cents.
        /// </summary>
        [Fact]
        public async Task PrepaidBalanceIsActivatedShownAndToppedUpWithinThePlatformsLimits()
        {
            await using var app = await AppSession.StartAsync(s => s.State.FindUser("demo").Account["account_prepaid"] = false);
            await app.LogInAsync();
            var saldo = await ShowTab<SaldoViewModel>(app);
            var demo = app.Server.State.FindUser("demo");
            Assert.True(saldo.ActivatePrepaidVisible);
            Assert.False(saldo.TopUpVisible);

            await app.Run(saldo.ActivatePrepaidCommand);
            Assert.True(demo.Prepaid);
            Assert.True(saldo.TopUpVisible);
            // The balance text is cents / 100 formatted as 00.00, so 2550 cents shows as 25.50 and
            // 0 as 00.00.
            Assert.Equal((demo.BalanceCents / 100.0).ToString("00.00", CultureInfo.InvariantCulture), saldo.CurrentSaldoText);
            Assert.Equal("EUR 10.00", saldo.SaldoTopupText);

            await app.Run(saldo.MinCommand); // already the minimum
            Assert.Equal("EUR 10.00", saldo.SaldoTopupText);
            for (var i = 0; i < 19; i++)
                await app.Run(saldo.PlusCommand);
            Assert.Equal("EUR 100.00", saldo.SaldoTopupText);
            await app.Run(saldo.TopupCommand);
            // The top-up opens a browser URL carrying a token; the server's token table must map
            // it to the same user object, tying the payment to the logged-in account.
            var token = Regex.Match(app.Output, @"\[browser\] \S*/mollie/topup\?token=(\w+)&amount=10000&platform=appwash").Groups[1].Value;
            Assert.Same(demo, app.Server.State.Tokens[token]);
        }

        /// <summary>
        /// The expected order comes from the server's mutations sorted by timestamp descending, so
        /// the oldest, a +30.00 top-up, is the last row.
        /// </summary>
        [Fact]
        public async Task PrepaidHistoryListsTheServersMutationsNewestFirst()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync();
            var saldo = await ShowTab<SaldoViewModel>(app);
            await app.Run(saldo.HistoryCommand);

            var rows = app.TopAs<SaldoHistoryViewModel>().Sections.SelectMany(x => x.Items).Cast<PrepaidModel>().ToList();
            var mutations = app.Server.State.FindUser("demo").Mutations;
            Assert.Equal(3, rows.Count);
            Assert.Equal(mutations.OrderByDescending(m => (long)m["mutationTimestamp"]).Select(m => (int)m["mutationCents"]), rows.Select(r => r.PrepaidMutation.MutationCents));
            Assert.Equal("EUR +30.00", rows.Last().Mutation);
            Assert.Equal("Top-up", rows.Last().Name);
        }

        /// <summary>
        /// Refund empties the balance. The server's last mutation must be its negative, so a
        /// balance of 2500 cents gives -2500, and the balance tab comes back showing 00.00 and no
        /// refund button.
        /// </summary>
        [Fact]
        public async Task RefundReturnsTheBalanceOnTheServer()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync();
            var saldo = await ShowTab<SaldoViewModel>(app);
            var demo = app.Server.State.FindUser("demo");
            // Read before the refund, since the refund sets it to zero.
            var balance = demo.BalanceCents;
            Assert.True(saldo.RefundButtonVisible);
            await app.Run(saldo.RefundCommand);
            await app.Run(app.TopAs<RefundSaldoViewModel>().RefundCommand);

            Assert.Equal(0, demo.BalanceCents);
            Assert.Equal(-balance, (int)demo.Mutations.Last()["mutationCents"]);
            Assert.Same(saldo, app.Top);
            Assert.Equal("00.00", saldo.CurrentSaldoText);
            Assert.False(saldo.RefundButtonVisible);
        }

        /// <summary>
        /// Seeds a second mobile number with notifications off for the jan account. It then toggles
        /// email, push and both mobile rows, checking each against the server's subscription and
        /// against the row itself.
        /// </summary>
        [Fact]
        public async Task NotificationSettingsSaveEachToggleOnTheSubscription()
        {
            await using var app = await AppSession.StartAsync(s => s.State.FindUser("jan").Subscription["mobile"].AsArray()
                .Add(new System.Text.Json.Nodes.JsonObject { ["mobile"] = "+31611112222", ["notification"] = false }));
            await app.LogInAsync("jan", "jan12345");
            var settings = await ShowTab<SettingsViewModel>(app);
            await app.Run(settings.SubscriptionCommand);
            await app.Run(app.TopAs<SubscriptionViewModel>().NotificationsCommand);
            var notifications = app.TopAs<NotificationSettingsViewModel>();
            var jan = app.Server.State.FindUser("jan").Subscription;
            // Row looks the row up again on each call, so the check after a command reads whatever
            // rows the view model holds at that point.
            CheckBoxRowModel Row(int section, int row) => notifications.Sections.ElementAt(section).Items.Cast<CheckBoxRowModel>().ElementAt(row);
            Assert.Equal(new[] { "+31687654321", "+31611112222" }, notifications.Sections.ElementAt(2).Items.Cast<CheckBoxRowModel>().Select(x => x.Title));

            // Each toggle must flip both the server value and the checkbox away from their state
            // before the command.
            async Task Toggle(int section, int row, Func<bool> onServer)
            {
                var was = Row(section, row).Checked;
                await app.Run(notifications.SelectedCommand, Row(section, row));
                Assert.Equal(!was, onServer());
                Assert.Equal(!was, Row(section, row).Checked);
            }
            await Toggle(0, 0, () => (bool)jan["emailNotification"]);
            await Toggle(1, 0, () => (bool)jan["pushNotification"]);
            await Toggle(2, 1, () => (bool)jan["mobile"][1]["notification"]);
            await Toggle(2, 0, () => (bool)jan["mobile"][0]["notification"]);
            // Toggling the first number afterwards must leave the second number's saved flag on,
            // so each row writes only its own entry.
            Assert.True((bool)jan["mobile"][1]["notification"]);
        }

        /// <summary>
        /// Two invoices are seeded, one paid and one not. Each filter must leave one of them, and
        /// the unpaid invoice's detail shows 8.75 outstanding and opens its pay page.
        /// </summary>
        [Fact]
        public async Task InvoicesAreFilteredAndAnOpenInvoiceHasItsPayLink()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync();
            var invoices = await OpenInvoices(app);
            Assert.Equal(2, invoices.Invoices.Count);
            await app.Run(invoices.FilterCommand, invoices.PaidFilterTypeModel);
            Assert.Equal("INV-2024-001", Assert.Single(invoices.Invoices).InvoiceNumber);
            await app.Run(invoices.FilterCommand, invoices.NotPaidFilterTypeModel);
            Assert.Equal("INV-2024-002", Assert.Single(invoices.Invoices).InvoiceNumber);
            await app.Run(invoices.FilterCommand, invoices.AllFilterTypeModel);
            Assert.Equal(2, invoices.Invoices.Count);

            await app.Run(invoices.InvoiceClickCommand, invoices.Invoices.Single(x => x.InvoiceNumber == "INV-2024-002"));
            var detail = app.TopAs<InvoiceDetailViewModel>();
            Assert.True(detail.PayVisible);
            Assert.Equal("EUR 8.75", detail.OutstandingAmount);
            await app.Run(detail.PayCommand);
            Assert.Contains("/invoices/INV-2024-002", app.Output);

            // Back from a paid invoice's detail, the reload shows all invoices with only "All" selected.
            await app.Do(() => app.Presenter.Back());
            await app.Run(invoices.FilterCommand, invoices.PaidFilterTypeModel);
            await app.Run(invoices.InvoiceClickCommand, invoices.Invoices.Single());
            await app.Do(() => app.Presenter.Back());
            Assert.Equal((2, true, false), (invoices.Invoices.Count, invoices.AllFilterTypeModel.IsSelected, invoices.PaidFilterTypeModel.IsSelected));
        }

        /// <summary>
        /// The PDF bytes must equal the server's file. Saving writes them under the app's data
        /// directory in downloads, in a file whose name ends in an underscore plus the invoice
        /// number, so the file is found by pattern.
        /// </summary>
        [Fact]
        public async Task AnInvoicePdfIsSavedAndPrinted()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync();
            var invoices = await OpenInvoices(app);
            await app.Run(invoices.InvoiceClickCommand, invoices.Invoices.Single(x => x.InvoiceNumber == "INV-2024-001"));
            await app.Run(app.TopAs<InvoiceDetailViewModel>().PdfCommand);
            var pdf = app.TopAs<InvoicePdfViewModel>();
            Assert.Equal(app.Server.State.InvoiceFiles["INV-2024-001"], pdf.Pdf);

            await app.Run(pdf.SaveCommand);
            Assert.Equal(pdf.Pdf, System.IO.File.ReadAllBytes(System.IO.Directory.GetFiles(System.IO.Path.Combine(app.DataDir, "downloads"), "*_INV-2024-001.pdf").Single()));
            Assert.Contains("[dialog] " + "FileSaved".Localize(), app.Output);
            await app.Run(pdf.PrintCommand);
            // Printing is checked through the output line that carries the title and the byte
            // count.
            Assert.Contains($"[print] {pdf.GetTitle()} ({pdf.Pdf.Length} bytes)", app.Output);
        }

        /// <summary>
        /// Opens a chat from a history session and shows it needs a topic. It then sends two
        /// messages with translation switched on in between, starts a general chat from the balance
        /// tab, and checks the chat overview.
        /// </summary>
        [Fact]
        public async Task ChatWithSupportAboutASessionNeedsATopicAndCanBeTranslated()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync();
            var history = await ShowTab<HistoryViewModel>(app);
            // Rows without a Transaction are skipped by the null-conditional.
            var session = history.Sections.SelectMany(x => x.Items).Cast<HistoryModel>().First(x => x.Transaction?.ConnectorId == "A-E1");
            await app.Run(history.ClickCommand, session);
            await app.Run(app.TopAs<HistoryDetailViewModel>().StartChartCommmand);
            var chat = app.TopAs<ChatViewModel>();
            Assert.Equal(new[] { "T1", "T2" }, chat.Topics.Select(x => x.TopicId));
            var chats = app.Server.State.Chats;

            await app.Do(() => chat.Message = "Meter is stuck");
            await app.Run(chat.StartChatCommand); // no topic yet: refused
            Assert.True(chat.ShowTopicError);
            // The server already holds one chat, so Single shows that the refused start sent
            // nothing.
            Assert.Single(chats);
            await app.Run(chat.TopicSelectedCommand, chat.Topics[1]);
            await app.Run(chat.StartChatCommand);
            var started = chats.Last();
            // The started chat must link to the clicked session and to the second topic.
            Assert.Equal((session.Transaction.SessionId, "T2"), (started.SessionId, started.Topic["topicId"].ToString()));
            // Translate is switched on between the messages; the second message joins the same
            // chat, and translation stays on.
            await app.Run(chat.TranslateCommand);
            await app.Do(() => chat.Message = "Still stuck");
            await app.Run(chat.StartChatCommand);
            Assert.Equal(new[] { "Meter is stuck", "Still stuck" }, started.Messages.Select(m => m.Content));
            Assert.True(chat.TranslateActive);

            // A general chat (no topic, no session) from the balance tab, then the overview lists both kinds.
            await app.Run((await ShowTab<SaldoViewModel>(app)).StartChatCommmand);
            chat = app.TopAs<ChatViewModel>();
            // Magnify before any message must not log an error.
            await app.Run(chat.MagnifyCommand); // before any message
            Assert.True(chat.MagnifyActive);
            Assert.DoesNotContain("[error]", app.Output);
            await app.Do(() => chat.Message = "Question about my balance");
            await app.Run(chat.StartChatCommand);
            // A chat started from the balance tab has no topic.
            Assert.Null(chats.Last().Topic);
            await app.Run((await ShowTab<SettingsViewModel>(app)).ChatCommand);
            var overview = app.TopAs<ChatOverViewModel>();
            // The overview's first section must hold only the newest chat, and the sections from
            // the third on hold two chats.
            Assert.Equal(chats.Last().ChatId, overview.Sections[0].Items.Cast<ChatObjectModel>().Single().Chat.ChatId);
            Assert.Equal(2, overview.Sections.Skip(2).SelectMany(x => x.Items).Count());
        }

        /// <summary>
        /// A sad rating on a session is saved only once a message is typed.
        /// </summary>
        [Fact]
        public async Task FeedbackOnASessionIsSavedWhenItHasAMessage()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync();
            var demo = app.Server.State.FindUser("demo");
            var sessionId = app.Server.State.Sessions.First(x => x.User == demo).SessionId;
            // Nothing in the app navigates to the feedback screen; it is shown directly.
            await DoAsync(app, () => Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<FeedBackViewModel, FeedBackParameters>(
                new FeedBackParameters { SessionId = sessionId, FeedbackType = FeedbackType.Sad, FromHistoryView = true }));
            var feedback = app.TopAs<FeedBackViewModel>();

            await app.Run(feedback.SaveCommand); // no message: refused
            Assert.Contains("[dialog] " + "FillInFeedback".Localize(), app.Output);
            Assert.Empty(demo.Feedback);
            await app.Do(() => feedback.Message = "The tap was slow");
            await app.Run(feedback.SaveCommand);
            var saved = demo.Feedback[sessionId];
            // The Sad type is stored as rating -1 together with the text.
            Assert.Equal(("The tap was slow", -1), (saved["feedbackText"].ToString(), (int)saved["feedbackRating"]));
            // After saving, the app shows the history tab.
            Assert.IsType<HistoryViewModel>(app.Top);
        }

        /// <summary>
        /// Opens the reservation period screen from the connector list. It goes through the
        /// start/stop tab only when the list is not already on top, and Single there needs exactly
        /// one service.
        /// </summary>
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

        /// <summary>
        /// Adds a running session that started startHoursAgo before ApiState.Now. When hours is
        /// above zero it finishes the session as completed after that many hours. For example, 80
        /// and 1 give a start 288000 seconds back and an end 3600 seconds later; fractions of a
        /// second are cut by the long cast.
        /// </summary>
        private static void AddSession(ApiState state, User user, string connector, double startHoursAgo, double hours, string pinCode)
        {
            var start = ApiState.Now - (long)(startHoursAgo * 3600);
            var session = new SessionRec { SessionId = state.NextId("S-"), User = user, Connector = state.Connector(connector), Start = start, State = Names.SessionRunning, Request = new System.Text.Json.Nodes.JsonObject() };
            if (pinCode != null)
                session.PinCodes.Add(pinCode);
            state.Sessions.Add(session);
            if (hours > 0)
                state.Finish(session, start + (long)(hours * 3600), Names.SessionCompleted);
        }

        /// <summary>
        /// Adds a one-hour washing machine reservation on the laundrette at 09:00 local time,
        /// daysAhead days from today.
        /// </summary>
        private static ReservationRec AddReservation(ApiState state, User user, int daysAhead)
        {
            var start = new DateTimeOffset(DateTime.Today.AddDays(daysAhead).AddHours(9)).ToUnixTimeSeconds();
            var reservation = new ReservationRec { ReservationId = state.NextNumber(), User = user, LocationId = "LAUNDRY-1", ServiceType = "WASHING_MACHINE", Start = start, End = start + 3600 };
            state.Reservations.Add(reservation);
            return reservation;
        }

        /// <summary>Runs the steps with the app pointed at a port that nothing listens on, as with no connection.</summary>
        private static async Task OfflineAsync(AppSession app, Func<Task> steps)
        {
            // Binding to port 0 lets the OS pick a free port; stopping the listener right away
            // leaves nothing listening there, so requests to it fail to connect.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The variable is set for the whole process, so the steps only go offline if the app
            // reads it when it builds requests.
            Environment.SetEnvironmentVariable("SELNOREN_BASE_URL", $"http://127.0.0.1:{port}/");
            try
            {
                await steps();
            }
            finally
            {
                // Restored in finally so later steps reach the test server even when the steps
                // throw.
                Environment.SetEnvironmentVariable("SELNOREN_BASE_URL", app.Server.BaseUrl);
            }
        }

        /// <summary>
        /// Starts the async action inside app.Do, keeps its task and awaits it outside. It then
        /// waits for idle so that work the action set off has settled before any assertion.
        /// </summary>
        private static async Task DoAsync(AppSession app, Func<Task> action)
        {
            Task task = null;
            await app.Do(() => task = action());
            await task;
            await HostSetup.WaitForIdleAsync();
        }

        /// <summary>
        /// Invoices are reached through the settings tab.
        /// </summary>
        private static async Task<InvoicesViewModel> OpenInvoices(AppSession app)
        {
            await app.Run((await ShowTab<SettingsViewModel>(app)).InvoicesCommand);
            return app.TopAs<InvoicesViewModel>();
        }

        /// <summary>
        /// FindIndex gives -1 when no tab has the type, and the failure message then names the
        /// type. Waiting for idle lets the tab's loading run before its view model is returned.
        /// </summary>
        private static async Task<T> ShowTab<T>(AppSession app) where T : class, IMvxViewModel
        {
            var index = app.Presenter.Tabs.ToList().FindIndex(t => t is T);
            Assert.True(app.Presenter.SelectTab(index), typeof(T).Name + " is no tab");
            await HostSetup.WaitForIdleAsync();
            return app.TopAs<T>();
        }
    }
}
