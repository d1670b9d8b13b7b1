/*
 * End-to-end tests of location search, the start/stop tab and sessions on connectors: starting,
 * stopping, blocking, booking days, preferred locations and default answers to the start
 * questions. Tests drive view models through an AppSession against a test API server. They seed or
 * change its ApiState directly, taking state.Gate around changes made once the app is running.
 * Tabs are found by view-model type, and connector details are reached either from the start/stop
 * tab or from the map. Dialog replies are given beforehand with app.Answer, and calendar picks are
 * sent as messenger messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using ApiServer;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Apps.Domain.Services;
using Selnoren.Core;
using Selnoren.Core.Enums;
using Selnoren.Core.Extensions;
using Selnoren.Core.Messages;
using Selnoren.Core.Models;
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Models.Overlays;
using Selnoren.Core.ViewModels.Main.Location;
using Selnoren.Core.ViewModels.Main.Location.OldFlow;
using Selnoren.Core.ViewModels.Main.Location.OldFlow.List;
using Selnoren.Core.ViewModels.Main.Location.OldFlow.Map;
using Selnoren.Core.ViewModels.Main.StartStop;
using Xunit;

namespace Selnoren.Tests
{
    /// <summary>Locations, the start/stop tab, sessions on connectors, bookings, question defaults.</summary>
    public class SessionJobsTests
    {
        /// <summary>
        /// Selects the tab by type inside app.Do without asserting that the selection worked; when
        /// no tab matches, the index is -1.
        /// </summary>
        private static async Task<T> TabAsync<T>(AppSession app) where T : class
        {
            var index = app.Presenter.Tabs.ToList().FindIndex(t => t is T);
            await app.Do(() => app.Presenter.SelectTab(index));
            return app.TopAs<T>();
        }

        /// <summary>
        /// Reads a JSON node as a string through the server's own helper, so expected values
        /// compare with what the server stores.
        /// </summary>
        private static string Str(JsonNode node) => ApiState.Str(node);

        /// <summary>
        /// Publishes on the app's messenger inside app.Do; the tests send calendar date picks this
        /// way.
        /// </summary>
        private static Task Publish(AppSession app, MvxMessage message) => app.Do(() => Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(message));

        /// <summary>
        /// A fixed search area of three coordinates, passed to SearchInAreaCommand so the map's
        /// list does not depend on the view starting its own search.
        /// </summary>
        private static readonly SearchInAreaParam Netherlands = new SearchInAreaParam(new SearchInAreaParam.LatLng(52.8, 5.0),
            new SearchInAreaParam.LatLng(53.5, 5.6), new SearchInAreaParam.LatLng(52.1, 4.4));

        /// <summary>
        /// All five seeded locations must be found by the first map search. The test then checks
        /// contact actions, photo viewers, and filters: facility filters combine, so Wifi plus
        /// Laundry leaves nothing, while grass terrain with a non-whole length leaves only the
        /// campsite.
        /// </summary>
        [Fact]
        public async Task LocationsMapFiltersOpensADetailAndItsConnectors()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync();
            // The map asks its view to search the visible area as soon as it is ready.
            var map = await TabAsync<LocationMapViewModel>(app);
            Assert.Equal(new[] { "CAMP-1", "HARBOR-1", "HARBOR-1-A", "HARBOR-1-B", "LAUNDRY-1" }, map.Locations.Select(l => l.ExternalId).OrderBy(x => x));

            await app.Run(map.GoLocationDetailCommand, map.Locations.Single(l => l.ExternalId == "HARBOR-1"));
            Assert.True(map.LocationDetailVisible);
            Assert.Equal("Harlingen, NL", map.CityCountry);
            // Each contact row's click is run; the output lines checked below show the map, phone,
            // email and browser actions.
            foreach (var row in map.InformationSections.SelectMany(x => x.Items).OfType<LocationDetailContactInformationRowModel>())
                await app.Run(row.ClickCommand);
            Assert.Contains("[map] 53.175,5.412 Harbour Noordkaap", app.Output);
            Assert.Contains("[phone] +31 517 000 000", app.Output);
            Assert.Contains("[email] to=harbour@noordkaap.example", app.Output);
            Assert.Contains("[browser] https://noordkaap.example/", app.Output);
            await app.Run(map.GoFullscreenPhotoCommand, map.PhotoModels[0]);
            await app.Run(map.OpenMapPhotoCommand);
            Assert.True(map.PhotoViewerVisible && map.MapPhotoViewerVisible);

            await app.Run(map.OpenCloseFilterCommand);
            // Filters take effect when the panel closes; Wifi alone keeps only the harbour.
            await app.Run(map.FacilityFilterSelectedCommand, map.FacilitiyFilterModels.First(f => f.FilterOptions == FilterOptions.Wifi));
            await app.Run(map.OpenCloseFilterCommand);
            Assert.Equal(new[] { "HARBOR-1" }, map.Locations.Select(l => l.ExternalId));
            await app.Run(map.OpenCloseFilterCommand);
            // Wifi is still selected, so adding Laundry must match both and leaves no location.
            await app.Run(map.FacilityFilterSelectedCommand, map.FacilitiyFilterModels.First(f => f.FilterOptions == FilterOptions.Laundry));
            await app.Run(map.OpenCloseFilterCommand);
            Assert.Empty(map.Locations);
            await app.Run(map.OpenCloseFilterCommand);
            // Reset clears only the facility filters before the terrain filter is tried.
            await app.Run(map.ResetCommand, FilterTypeView.Facilities);
            await app.Run(map.TerrainFilterSelectedCommand, map.TerrainFilterModels.First(f => f.FilterOptions == FilterOptions.TerrainGrass));
            await app.Do(() => map.MaxCamperLength = "7.5"); // not a whole number: no length limit
            await app.Run(map.OpenCloseFilterCommand);
            Assert.DoesNotContain("[error]", app.Output);
            Assert.Equal(new[] { "CAMP-1" }, map.Locations.Select(l => l.ExternalId));

            await app.Run(map.GoLocationDetailCommand, map.Locations.Single());
            // CAMP-1's parking service leads straight to the connector detail, with no list in
            // between.
            await app.Run(map.ConnectorListCommand, map.ServiceModels.Single(x => x.ServiceObject.ServiceTypeEnum == EServiceType.Parking));
            Assert.Equal("C-P1", app.TopAs<ConnectorDetailViewModel>().Connector.ExternalId);
        }

        /// <summary>An app head with the older location search (the 003 IAppSettings with HasNewLocationFlow false).</summary>
        private class OldFlowSettings : AppConfiguration, IAppSettings
        {
            public OldFlowSettings(ILocalStorageService storage) : base(storage)
            {
            }

            /// <summary>
            /// Implemented explicitly, so the app gets false through IAppSettings while everything
            /// else comes from AppConfiguration.
            /// </summary>
            bool IAppSettings.HasNewLocationFlow => false;
        }

        /// <summary>
        /// Under the older settings, the nearby map lists five items. The list flow leads from a
        /// top location to its sublocations and into the start/stop tab, and the map search flow
        /// does the same for a search term.
        /// </summary>
        [Fact]
        public async Task OlderLocationSearchListsMapsAndOpensTheStartStopTab()
        {
            await using var app = await AppSession.StartAsync();
            // Registered before login; the test relies on this so the tabs use the older search,
            // starting at NearbySearchMapViewModel.
            await app.Do(() => Mvx.IoCProvider.RegisterSingleton<IAppSettings>(Mvx.IoCProvider.IoCConstruct<OldFlowSettings>()));
            await app.LogInAsync();
            var nearby = await TabAsync<NearbySearchMapViewModel>(app);
            Assert.Equal(5, nearby.MapItems.Count);

            await app.Run(nearby.GoSearchLocationCommand);
            await app.Run(app.TopAs<SearchLocationViewModel>().GoListCommand);
            var list = app.TopAs<SearchLocationsListViewModel>();
            Assert.Equal(new[] { "Camping De Duinen", "Harbour Noordkaap", "Laundrette Centrum" }, list.Locations.Select(l => l.Name));
            // The second location is the harbour; its sub list starts with the harbour itself, and
            // picking Jetty A makes it the start/stop tab's location.
            await app.Run(list.SelectedCommand, list.Locations.ElementAt(1));
            var sub = app.TopAs<SearchSubLocationsListViewModel>();
            Assert.Equal(new[] { "Harbour Noordkaap", "Jetty A", "Jetty B" }, sub.Locations.Select(l => l.Name));
            await app.Run(sub.SelectedCommand, sub.Locations.ElementAt(1));
            Assert.Equal("Jetty A", app.TopAs<StartStopViewModel>().SubTitle);

            // Three Backs leave the start/stop screen, the sub list and the list, returning to the
            // search screen.
            await app.Do(() => { app.Presenter.Back(); app.Presenter.Back(); app.Presenter.Back(); });
            await app.Run(app.TopAs<SearchLocationViewModel>().GoMapCommand);
            var search = app.TopAs<SearchMapViewModel>();
            // The term matches one location, and picking it again sets the start/stop subtitle.
            await app.Do(() => search.SearchTerm = "camp");
            await app.Run(search.LocationSelectedCommand, search.SearchItems.Single());
            Assert.Equal("Camping De Duinen", app.TopAs<StartStopViewModel>().SubTitle);
        }

        /// <summary>
        /// Logs in as the account whose location is Jetty A and which has a running A-E2 session,
        /// so electricity shows Active with that session and water shows InActive.
        /// </summary>
        [Fact]
        public async Task StartStopTabShowsTheServicesAndOwnSessionsAndWithoutALocationTheWayOn()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync("jan", "jan12345");
            var startStop = app.TopAs<StartStopViewModel>();
            Assert.Equal("Jetty A", startStop.SubTitle);
            var power = startStop.ServiceModels.Single(x => x.ServiceObject.ServiceTypeEnum == EServiceType.ELECTRICITY);
            Assert.Equal(ServiceStatus.Active, power.Status);
            Assert.Equal("A-E2", power.Transactions.Single().ConnectorId);
            Assert.Equal(ServiceStatus.InActive, startStop.ServiceModels.Single(x => x.ServiceObject.ServiceTypeEnum == EServiceType.WATER).Status);

            // Ended ten minutes ago, so no longer in the active list.
            await app.Do(() => { lock (app.Server.State.Gate) app.Server.State.Finish(app.Server.State.Sessions.Single(x => x.Active), ApiState.Now - 600, Names.SessionCompleted); });
            await app.Run(startStop.RefreshCommand);
            var overlay = Assert.IsType<StartStopSelectLocationOverlay>(app.Presenter.Overlay);
            await app.Run(overlay.Command);
            Assert.IsType<Selnoren.Core.ViewModels.Main.Settings.LocationViewModel>(app.Top);
            await app.Run(startStop.GoToLocationsCommand);
            Assert.IsType<LocationMapViewModel>(app.Top);
        }

        /// <summary>
        /// Opens the connector list of the start/stop tab's service of the given type; Single needs
        /// exactly one such service.
        /// </summary>
        private static async Task<ConnectorListViewModel> ConnectorsAsync(AppSession app, EServiceType type)
        {
            var startStop = await TabAsync<StartStopViewModel>(app);
            await app.Run(startStop.ConnectorListCommand, startStop.ServiceModels.Single(x => x.ServiceObject.ServiceTypeEnum == type));
            return app.TopAs<ConnectorListViewModel>();
        }

        /// <summary>
        /// The electricity connectors must show three states and a reservation label. The first
        /// connector's detail lists its status and costs, and offers start and reserve but not
        /// terminate.
        /// </summary>
        [Fact]
        public async Task ConnectorsOfAServiceShowStatePriceReservationAndADetail()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync();
            var list = await ConnectorsAsync(app, EServiceType.ELECTRICITY);
            var items = list.Sections.Last().Items.Cast<ConnectorModel>().ToList();
            // Connectors sit in the last section in the order available, in use, out of order, and
            // the third is faulted.
            Assert.Equal(new[] { "Available", "In use", "Out of order" }, items.Select(x => x.Status));
            Assert.True(items[2].IsFaulted);
            Assert.True(list.MakeReservationVisible);
            Assert.Equal("MakeReservation".Localize("Electricity"), list.MakeReservationLabel);

            await app.Run(list.ShowDetailCommand, items[0]);
            var detail = app.TopAs<ConnectorDetailViewModel>();
            Assert.Equal("A-E1", detail.Connector.ExternalId);
            var rows = detail.Sections.Single().Items.OfType<KeyValueRowModel>().ToList();
            Assert.Contains(rows, x => x.TranslatedKey == "Status".Localize() && x.TranslatedValue == "Available");
            // The cost rows are the ones from the Costs key onward: a start fee followed by a
            // price per kWh.
            Assert.Equal(new[] { "€ 0.50 start", "€ 0.45 per kWh" }, rows.SkipWhile(x => x.TranslatedKey != "Costs".Localize()).Select(x => x.TranslatedValue));
            Assert.True(detail.ShowStartButton && detail.ShowReserveButton && !detail.ShowTerminateButton);
        }

        /// <summary>A connector's detail reached from the map: the location's detail, its service, the connector.</summary>
        private static async Task<ConnectorDetailViewModel> ConnectorFromMapAsync(AppSession app, string locationId, EServiceType type, string connectorId)
        {
            var map = await TabAsync<LocationMapViewModel>(app);
            await app.Run(map.SearchInAreaCommand, Netherlands);
            await app.Run(map.GoLocationDetailCommand, map.Locations.Single(l => l.ExternalId == locationId));
            await app.Run(map.ConnectorListCommand, map.ServiceModels.Single(x => x.ServiceObject.ServiceTypeEnum == type));
            // Some services open the detail at once, so the list step runs only when a list is on
            // top.
            if (app.Top is ConnectorListViewModel list)
                await app.Run(list.ShowDetailCommand, list.Sections.SelectMany(x => x.Items).Cast<ConnectorModel>().Single(x => x.Connector?.ExternalId == connectorId));
            return app.TopAs<ConnectorDetailViewModel>();
        }

        /// <summary>
        /// Starting C-E1 at the campsite shows questions prefilled from the account, including a
        /// length of 9 m 50 cm and the object name. Zero persons is refused and the form stays;
        /// with two persons the start goes through, and the server's request must hold every
        /// answer.
        /// </summary>
        [Fact]
        public async Task StartWithTheServicesQuestionsKeepsTheAnswersOnTheServer()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync();
            var detail = await ConnectorFromMapAsync(app, "CAMP-1", EServiceType.ELECTRICITY, "C-E1");
            await app.Run(detail.StartCommand);
            var form = app.TopAs<TransactionParameterViewModel>();
            var length = form.Models.OfType<SessionQuestionLengthModel>().Single();
            Assert.Equal((9, 50), (length.Meters.Value, length.Centimeters.Value));
            // Answers are keyed by parameter name, each holding the editable validatable value.
            var answers = form.Models.OfType<SessionQuestionModel>().ToDictionary(x => x.GetQuestion().Name, x => x.ValidatableObject);
            Assert.Equal("Zeemeeuw", answers[EParameterName.OBJECT_NAME].Value);
            Assert.Equal("What is your pitch number?", form.Models.OfType<SessionQuestionModel>().Last().Title);
            await app.Do(() =>
            {
                answers[EParameterName.NR_OF_PERSONS].Value = "0";
                answers[EParameterName.OBJECT_LICENSEPLATE].Value = "AB-123-C";
                answers[EParameterName.FREEFORM_INT].Value = "12";
            });
            await app.Run(form.ConfirmCommand);
            Assert.Contains("NrOfPersonsInvalid".Localize(), app.Output);
            Assert.Same(form, app.Top);

            await app.Do(() => answers[EParameterName.NR_OF_PERSONS].Value = "2");
            // Gives the confirm dialog's reply before the command that raises it.
            app.Answer("1");
            await app.Run(form.ConfirmCommand);
            Assert.IsType<StartStopViewModel>(app.Top);
            var session = app.Server.State.Sessions.Single(x => x.Active && Str(x.Connector["externalId"]) == "C-E1");
            // Builds a JSON object from just these five keys of the server's request, in this
            // order. The string comparison then checks values and types, for example nrOfPersons
            // as the number 2 and objectLength as the string 9.50.
            Assert.Equal("{\"nrOfPersons\":2,\"objectLength\":\"9.50\",\"objectName\":\"Zeemeeuw\",\"objectId\":\"AB-123-C\",\"freeFormQuestionValue\":12}",
                new JsonObject(new[] { "nrOfPersons", "objectLength", "objectName", "objectId", "freeFormQuestionValue" }.Select(k => KeyValuePair.Create(k, session.Request[k]?.DeepClone()))).ToJsonString());
            // Starting also stores the plate on the subscription as the previous object id.
            Assert.Equal("AB-123-C", Str(session.User.Subscription["previousObjectId"]));
        }

        /// <summary>Jan's stay of two nights on a berth, from the given day.</summary>
        private static void Stay(ApiState state, string connector, DateTime day)
        {
            // Locked because the app may be running. Check-in is 14:00 on the day and check-out
            // 11:00 two days later, so the day and the day after are taken.
            lock (state.Gate)
                state.Reservations.Add(new ReservationRec { ReservationId = state.NextNumber(), User = state.FindUser("jan"), LocationId = "HARBOR-1", ServiceType = "DayRental", ConnectorId = connector, Days = true, Start = ApiState.Unix(day.AddHours(14)), End = ApiState.Unix(day.AddDays(2).AddHours(11)) });
        }

        /// <summary>
        /// A stay booked on B-01 from today+5 caps the end date: arrival is today at 14:00, MaxDate
        /// is the booked day, and Confirm stays off until a date is picked. Picking today+2 must
        /// end the session at 11:00 that day.
        /// </summary>
        [Fact]
        public async Task StartWithAnEndDateShowsTheServersQuoteAndStartsUntilThatDay()
        {
            await using var app = await AppSession.StartAsync();
            var state = app.Server.State;
            var booked = DateTime.Today.AddDays(5);
            Stay(state, "B-01", booked);
            await app.LogInAsync();
            var list = await ConnectorsAsync(app, EServiceType.DayRental);
            await app.Run(list.ShowDetailCommand, list.Sections.Last().Items.Cast<ConnectorModel>().First());
            await app.Run(app.TopAs<ConnectorDetailViewModel>().StartCommand);
            var form = app.TopAs<TransactionParameterViewModel>();
            // Only the person count is set; the other questions keep their prefilled values.
            await app.Do(() => form.Models.OfType<SessionQuestionModel>().Single(x => x.GetQuestion().Name == EParameterName.NR_OF_PERSONS).ValidatableObject.Value = "2");
            await app.Run(form.ConfirmCommand);

            var booking = app.TopAs<TransactionBookingViewModel>();
            Assert.Equal(DateTime.Today.AddHours(14), booking.ArrivalDate);
            Assert.Equal(booked, booking.MaxDate);
            Assert.False(booking.ConfirmEnabled);
            // The date pick arrives as a messenger message, as a calendar would send it.
            await Publish(app, new CalendarDateSelectionMessageModel(this) { DateTime = DateTime.Today.AddDays(2) });
            Assert.True(booking.ConfirmEnabled);
            await app.Run(booking.ConfirmCommand);

            var confirmation = app.TopAs<TransactionBookingConfirmationViewModel>();
            var end = ApiState.Unix(DateTime.Today.AddDays(2).AddHours(11));
            // The expected cost comes from the server's own cost function for HARBOR-1-B, so no
            // price is written into the test; cents / 100 is shown with N2, for example 4550 cents
            // as 45.50.
            var quote = state.Costs(state.Location("HARBOR-1-B"), "DayRental", 2, 9.5, 2, false)["costsCents"].GetValue<int>();
            Assert.Contains(confirmation.Sections.Single().Items.OfType<KeyValueRowModel>(), x => x.TranslatedKey == "Costs".Localize() && x.TranslatedValue == $"{quote / 100m:N2}");
            await app.Run(confirmation.ConfirmCommand);
            Assert.IsType<StartStopViewModel>(app.Top);
            // The session's Expiration must be the chosen end day at 11:00.
            Assert.Equal(end, state.Sessions.Single(x => x.Active && Str(x.Connector["externalId"]) == "B-01").Expiration);
        }

        /// <summary>
        /// Adds a blocked session for the user on the connector, under the server's lock, expiring
        /// 900 seconds (15 minutes) from now.
        /// </summary>
        private static SessionRec Block(ApiState state, string user, string connector)
        {
            var session = new SessionRec { SessionId = state.NextId("S-"), User = state.FindUser(user), Connector = state.Connector(connector), Blocked = true, State = Names.SessionBlocked, Expiration = ApiState.Now + 900, Request = new JsonObject() };
            lock (state.Gate)
                state.Sessions.Add(session);
            return session;
        }

        /// <summary>
        /// Titles of the action buttons in the detail's only section.
        /// </summary>
        private static IEnumerable<string> Buttons(TransactionDetailViewModel detail) => detail.Sections.Single().Items.OfType<ButtonActionRowModel>().Select(x => x.Title);

        /// <summary>
        /// Adds a second running session on A-W1 for the same user. The first Terminate has no
        /// reply given, so the session must stay active; with "1" it completes and its buttons go.
        /// A blocked A-E1 session then offers only Cancel, and confirming cancels it.
        /// </summary>
        [Fact]
        public async Task StopOrCancelAfterTheConfirmationAndCancelInTheDialogSendsNothing()
        {
            await using var app = await AppSession.StartAsync();
            var state = app.Server.State;
            var running = state.Sessions.Single(x => x.Active);
            // Added under Gate for the same user as the already running session.
            lock (state.Gate)
                state.Sessions.Add(new SessionRec { SessionId = state.NextId("S-"), User = running.User, Connector = state.Connector("A-W1"), Start = ApiState.Now, State = Names.SessionRunning, Request = new JsonObject() });
            await app.LogInAsync("jan", "jan12345");
            var startStop = app.TopAs<StartStopViewModel>();
            await app.Run(startStop.ConnectorListCommand, startStop.ServiceModels.Single(x => x.ServiceObject.ServiceTypeEnum == EServiceType.ELECTRICITY));
            var detail = app.TopAs<TransactionDetailViewModel>();
            Assert.Equal(new[] { "StopSupply".Localize() }, Buttons(detail));
            await app.Run(detail.TerminateOrCancelServiceCommand);
            Assert.True(running.Active);
            app.Answer("1");
            await app.Run(detail.TerminateOrCancelServiceCommand);
            Assert.Equal((false, Names.SessionCompleted), (running.Active, running.State));
            Assert.Empty(Buttons(detail));
            // The notification counts the account's active sessions, as the start/stop tab does.
            Assert.EndsWith("(badge 2)", app.Output.Split('\n').Last(x => x.StartsWith("[notification]")).TrimEnd());

            // Created after login, so the start/stop tab must refresh before the connector list
            // shows it.
            var block = Block(app.Server.State, "jan", "A-E1");
            await TabAsync<StartStopViewModel>(app);
            await app.Run(startStop.RefreshCommand);
            await app.Run(startStop.ConnectorListCommand, startStop.ServiceModels.Single(x => x.ServiceObject.ServiceTypeEnum == EServiceType.ELECTRICITY));
            detail = app.TopAs<TransactionDetailViewModel>();
            Assert.Equal(new[] { "Cancel".Localize() }, Buttons(detail));
            app.Answer("1");
            await app.Run(detail.TerminateOrCancelServiceCommand);
            Assert.Equal((false, Names.SessionCancelled), (block.Active, block.State));
        }

        /// <summary>
        /// Starts water for the demo account, opens it from history and checks its type, location,
        /// status and pin codes. A chat added on the server for that session must then appear as a
        /// last-message row and open the chat. Finally a blocked A-E1 session is started from its
        /// detail and becomes running and unblocked.
        /// </summary>
        [Fact]
        public async Task RunningSessionShowsDetailsPinCodesLinkedChatsAndStartsAReservedOne()
        {
            await using var app = await AppSession.StartAsync();
            var state = app.Server.State;
            await app.LogInAsync();
            var startStop = await TabAsync<StartStopViewModel>(app);
            await app.Run(startStop.ConnectorListCommand, startStop.ServiceModels.Single(x => x.ServiceObject.ServiceTypeEnum == EServiceType.WATER));
            app.Answer("1");
            await app.Run(app.TopAs<ConnectorDetailViewModel>().StartCommand);
            var water = state.Sessions.Single(x => x.Active && x.User.Name == "Demo User");
            var history = await TabAsync<Selnoren.Core.ViewModels.Main.History.HistoryViewModel>(app);
            await app.Run(history.ClickCommand, history.Sections.SelectMany(x => x.Items).OfType<HistoryModel>().Single(x => x.Transaction?.SessionId == water.SessionId));
            var detail = app.TopAs<TransactionDetailViewModel>();
            var rows = detail.Sections.Single().Items.OfType<KeyValueRowModel>().ToDictionary(x => x.TranslatedKey, x => x.TranslatedValue);
            Assert.Equal(("Drinking water", "Jetty A", "Running"), (rows["Type".Localize()], rows["Location".Localize()], rows["Status".Localize()]));
            await app.Run(detail.PinCodesCommand);
            Assert.Equal(water.PinCodes, app.TopAs<TransactionPincodesViewModel>().Sections.Single().Items.OfType<ValueRowModel>().Select(x => x.Value));

            lock (state.Gate)
            {
                // Uses the third server topic, and adds the support message before the chat is
                // listed on the server.
                var chat = new ChatRec { ChatId = "CH-1", User = water.User, SessionId = water.SessionId, Topic = state.Topics[2], Timestamp = ApiState.Now };
                state.AddMessage(chat, "Support", null, "The tap on jetty A is open again.", ApiState.Now);
                state.Chats.Add(chat);
            }
            // Going back from the pin codes shows the detail again, which must now hold the new
            // chat's row.
            await app.Do(() => app.Presenter.Back());
            var chatRow = detail.Sections.Single().Items.OfType<LastMessageModel>().Single();
            await app.Run(detail.OpenChatCommand, chatRow);
            Assert.IsType<Selnoren.Core.ViewModels.Main.Settings.ChatViewModel>(app.Top);

            var block = Block(state, "demo", "A-E1");
            var list = await ConnectorsAsync(app, EServiceType.ELECTRICITY);
            // The blocked connector must be the only one in the list's first section.
            await app.Run(list.ShowDetailCommand, list.Sections.First().Items.Cast<ConnectorModel>().Single());
            app.Answer("1");
            await app.Run(app.TopAs<TransactionDetailViewModel>().StartServiceCommand);
            Assert.Equal((true, false, Names.SessionRunning), (block.Active, block.Blocked, block.State));
        }

        /// <summary>
        /// The reserve label carries the 15-minute block time. Without a reply the block sends
        /// nothing; with "1" the server holds a block on A-E1 expiring 890 to 900 seconds ahead, a
        /// range that allows for time passed during the call.
        /// </summary>
        [Fact]
        public async Task BlockAConnectorForItsBlockTimeAndNoInTheDialogSendsNothing()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync();
            var list = await ConnectorsAsync(app, EServiceType.ELECTRICITY);
            await app.Run(list.ShowDetailCommand, list.Sections.Last().Items.Cast<ConnectorModel>().First());
            var detail = app.TopAs<ConnectorDetailViewModel>();
            Assert.Equal("BlockConnector".Localize(15), detail.ReserveButtonLabel);
            await app.Run(detail.ReserveCommand);
            Assert.DoesNotContain(app.Server.State.Sessions, x => x.Blocked);

            app.Answer("1");
            await app.Run(detail.ReserveCommand);
            var block = app.Server.State.Sessions.Single(x => x.Blocked);
            Assert.Equal("A-E1", Str(block.Connector["externalId"]));
            Assert.InRange(block.Expiration - ApiState.Now, 890, 900);
            Assert.Equal(EConnectorState.Reserved, detail.Connector.StateEnum);
            Assert.True(detail.ShowStartButton && !detail.ShowReserveButton);
            // The prefix 00:1 accepts a remaining time of fifteen minutes or just under it, such
            // as 00:15 or 00:14.
            Assert.StartsWith("Blocked for you 00:1", detail.Sections.Single().Items.OfType<KeyValueRowModel>().Single(x => x.TranslatedKey == "Status".Localize()).TranslatedValue);
        }

        /// <summary>
        /// Both berths are taken for two nights from today+5, so the calendar blocks today+5 and
        /// today+6, and after arrival today+1 is picked the end can reach at most today+5. The
        /// stored stay must use B-01 from today+1 22:00 to today+3 02:00, the quoted cost and the
        /// form's answers.
        /// </summary>
        [Fact]
        public async Task ReserveDaysBetweenTheServersFreeDaysAtTheQuotedCost()
        {
            await using var app = await AppSession.StartAsync();
            var state = app.Server.State;
            var full = DateTime.Today.AddDays(5);
            Stay(state, "B-01", full);
            Stay(state, "B-02", full);
            await app.LogInAsync();
            var map = await TabAsync<LocationMapViewModel>(app);
            await app.Run(map.SearchInAreaCommand, Netherlands);
            await app.Run(map.GoLocationDetailCommand, map.Locations.Single(l => l.ExternalId == "HARBOR-1"));
            Assert.True(map.BookingButtonVisible);
            await app.Run(map.BookingCommand);
            // The booking button opens the connector list, from which the reservation is made.
            await app.Run(app.TopAs<ConnectorListViewModel>().MakeReservationCommand);
            var form = app.TopAs<TransactionParameterViewModel>();
            // Only one question is asked here: the number of persons.
            await app.Do(() => form.Models.OfType<SessionQuestionModel>().Single().ValidatableObject.Value = "3");
            await app.Run(form.ConfirmCommand);

            var booking = app.TopAs<TransactionBookingViewModel>();
            Assert.Equal(DateTime.Today, booking.MinDate);
            Assert.Equal(new[] { full, full.AddDays(1) }, booking.BlockedDates);
            await Publish(app, new CalendarDateSelectionMessageModel(this) { DateTime = DateTime.Today.AddDays(1) });
            Assert.Equal(full, booking.MaxDate);
            await Publish(app, new CalendarDateSelectionMessageModel(this) { DateTime = DateTime.Today.AddDays(3) });
            await app.Run(booking.ConfirmCommand);
            var confirmation = app.TopAs<TransactionBookingConfirmationViewModel>();
            var quote = confirmation.Sections.Single().Items.OfType<KeyValueRowModel>().Single(x => x.TranslatedKey == "Costs".Localize()).TranslatedValue;
            await app.Run(confirmation.ConfirmCommand);

            Assert.IsType<Selnoren.Core.ViewModels.Main.History.HistoryViewModel>(app.Top);
            var stay = state.Reservations.Single(x => x.User.Name == "Demo User");
            Assert.Equal((true, "B-01", ApiState.Unix(DateTime.Today.AddDays(1).AddHours(22)), ApiState.Unix(DateTime.Today.AddDays(3).AddHours(2))), (stay.Days, stay.ConnectorId, stay.Start, stay.End));
            // The quoted cost text must match the stored cost as cents / 100 with N2.
            Assert.Equal($"{stay.CostCents / 100m:N2}", quote);
            Assert.Equal(("9.50", 3), (Str(stay.Request["objectLength"]), (int)stay.Request["nrOfPersons"]));
        }

        /// <summary>
        /// Check with an empty connector id is refused and Save stays off. Check with A-W1 fills in
        /// the names but leaves the subscription on HARBOR-1; only Save stores HARBOR-1-A, which
        /// the start/stop tab then shows as Jetty A.
        /// </summary>
        [Fact]
        public async Task PreferredLocationByConnectorIdIsSavedAndUsedByTheStartStopTab()
        {
            await using var app = await AppSession.StartAsync();
            var subscription = app.Server.State.FindUser("demo").Subscription;
            await app.LogInAsync();
            var startStop = app.TopAs<StartStopViewModel>();
            await app.Run(startStop.GoToPreferredLocationsCommand);
            var preferred = app.TopAs<Selnoren.Core.ViewModels.Main.Settings.LocationViewModel>();
            await app.Run(preferred.CheckCommand);
            Assert.Contains("FieldInvalid".Localize(), app.Output);
            Assert.False(preferred.SaveEnabled);

            await app.Do(() => preferred.ConnectorId = "A-W1");
            await app.Run(preferred.CheckCommand);
            Assert.Equal(("Harbour Noordkaap", "Jetty A"), (preferred.TopLevelName, preferred.LocationName));
            Assert.Equal("HARBOR-1", Str(subscription["locationExternalId"]));
            Assert.True(preferred.SaveEnabled);
            await app.Run(preferred.SaveCommand);
            Assert.Equal("HARBOR-1-A", Str(subscription["locationExternalId"]));
            await TabAsync<StartStopViewModel>(app);
            Assert.Equal("Jetty A", startStop.SubTitle);
        }

        /// <summary>
        /// The saved defaults start with no plate, so Save is refused and nothing is stored. After
        /// the plate and name are filled in and the meter prompt is answered with 11, Save stores
        /// the length 11.50, keeping the 50 cm, and the next start form offers all three values.
        /// </summary>
        [Fact]
        public async Task DefaultAnswersAreSavedAndOfferedAtTheNextStart()
        {
            await using var app = await AppSession.StartAsync();
            var subscription = app.Server.State.FindUser("demo").Subscription;
            await app.LogInAsync();
            var settings = await TabAsync<Selnoren.Core.ViewModels.Main.Settings.SettingsViewModel>(app);
            await app.Run(settings.SubscriptionCommand);
            await app.Run(app.TopAs<Selnoren.Core.ViewModels.Main.Settings.SubscriptionViewModel>().AdditionalInformationCommand);
            var defaults = app.TopAs<Selnoren.Core.ViewModels.Main.Settings.QuestionsSettingsViewModel>();
            var answers = defaults.Models.OfType<SessionQuestionModel>().ToDictionary(x => x.GetQuestion().Name, x => x.ValidatableObject);
            Assert.Equal((null, "Zeemeeuw"), (answers[EParameterName.OBJECT_LICENSEPLATE].Value, answers[EParameterName.OBJECT_NAME].Value));
            await app.Run(defaults.SaveCommand);
            Assert.Contains("InvalidValue".Localize().ToLower(), app.Output);
            Assert.Null(subscription["previousObjectId"]);

            await app.Do(() => { answers[EParameterName.OBJECT_LICENSEPLATE].Value = "HL-42"; answers[EParameterName.OBJECT_NAME].Value = "Zeemeeuw 2"; });
            // The meter click prompts for a number, and 11 is the reply.
            app.Answer("11");
            await app.Run(defaults.Models.OfType<SessionQuestionLengthModel>().Single().MeterClickCommand);
            await app.Run(defaults.SaveCommand);
            Assert.Equal(("HL-42", "Zeemeeuw 2", "11.50"), (Str(subscription["previousObjectId"]), Str(subscription["previousObjectName"]), Str(subscription["previousObjectLength"])));

            await app.Run((await ConnectorFromMapAsync(app, "CAMP-1", EServiceType.ELECTRICITY, "C-E1")).StartCommand);
            var form = app.TopAs<TransactionParameterViewModel>();
            var offered = form.Models.OfType<SessionQuestionModel>().ToDictionary(x => x.GetQuestion().Name, x => x.ValidatableObject.Value);
            Assert.Equal(("HL-42", "Zeemeeuw 2"), (offered[EParameterName.OBJECT_LICENSEPLATE], offered[EParameterName.OBJECT_NAME]));
            Assert.Equal(11, form.Models.OfType<SessionQuestionLengthModel>().Single().Meters.Value);
        }

        /// <summary>
        /// The review flag is set after login, and starting A-E1 stores it as the connector for
        /// review. After the session is stopped and Yes is given as the reply, reopening the
        /// start/stop tab shows the review prompt, and the server records a positive answer.
        /// </summary>
        [Fact]
        public async Task ReviewPromptShowsOnceTheStartedSessionHasEnded()
        {
            await using var app = await AppSession.StartAsync();
            await app.LogInAsync();
            var storage = Mvx.IoCProvider.Resolve<ILocalStorageService>();
            Assert.True(await storage.GetSecureAsync<bool>(Keys.TimeForReview));
            var list = await ConnectorsAsync(app, EServiceType.ELECTRICITY);
            await app.Run(list.ShowDetailCommand, list.Sections.Last().Items.Cast<ConnectorModel>().First());
            app.Answer("1");
            await app.Run(app.TopAs<ConnectorDetailViewModel>().StartCommand);
            var startStop = app.TopAs<StartStopViewModel>();
            Assert.Equal("A-E1", await storage.GetSecureAsync<string>(Keys.ConnectorForReview));

            list = await ConnectorsAsync(app, EServiceType.ELECTRICITY);
            await app.Run(list.ShowDetailCommand, list.Sections.First().Items.Cast<ConnectorModel>().Single());
            app.Answer("1");
            await app.Run(app.TopAs<TransactionDetailViewModel>().TerminateOrCancelServiceCommand);
            // The ended session stays in the active list for a while, so the tab's refresh finds it.
            app.Answer("Yes".Localize());
            await TabAsync<StartStopViewModel>(app);
            Assert.Contains("ReviewPopupDescription".Localize(), app.Output);
            Assert.Equal("POSITIVE", app.Server.State.FindUser("demo").ReviewAnswer);
            Assert.Contains("[review] ", app.Output);
        }
    }
}
