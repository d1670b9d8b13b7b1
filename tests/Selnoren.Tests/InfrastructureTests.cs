using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.API.Requests;
using Selnoren.Apps.Domain.API.Responses;
using Selnoren.Apps.Domain.Database;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Apps.Domain.Exceptions;
using Selnoren.Apps.Domain.Extensions;
using Selnoren.Apps.Domain.Services;
using Selnoren.Apps.Infrastructure.Api;
using Xunit;

namespace Selnoren.Tests
{
    /// <summary>
    /// 004's repositories against the stand-in backend (stubs/ApiServer) on 127.0.0.1.
    /// </summary>
    public class InfrastructureTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture _server;
        private readonly FakeStorage _storage = new FakeStorage();

        public InfrastructureTests(ServerFixture server)
        {
            _server = server;
        }

        private FakeApiSettings Settings(string token = null) =>
            new FakeApiSettings { BaseUrl = _server.BaseUrl, StatusUrl = _server.StatusUrl, Token = token };

        private async Task<string> LogInAsync(string user = "demo", string password = "demo1234") =>
            (await new LoginRepository(Settings(), _storage).LoginAsync(new Login { Email = user, Password = password })).LoggedIn.Token;

        [Fact]
        public async Task OnlyStatus200Counts_AndABlobIsNullOnAFailedStatus()
        {
            var probe = new ProbeRepository(Settings(), _storage);
            var notFound = await Assert.ThrowsAsync<HttpException>(() => probe.Get("/api-rest/no-such-route"));
            Assert.Equal(HttpStatusCode.NotFound, notFound.StatusCode);
            var unauthorized = await Assert.ThrowsAsync<HttpException>(() => probe.Get("/api-rest/account/invoices/INV-2024-001/file"));
            Assert.Equal(HttpStatusCode.Unauthorized, unauthorized.StatusCode);

            var account = new AccountRepository(Settings(await LogInAsync()), _storage);
            Assert.StartsWith("%PDF", Encoding.ASCII.GetString(await account.GetInvoiceFileAsync("INV-2024-001")));
            Assert.Null(await account.GetInvoiceFileAsync("INV-0000"));
            Assert.Null(await new AccountRepository(Settings(), _storage).GetInvoiceFileAsync("INV-2024-001"));
            Assert.NotNull(await new GraphicRepository(Settings(), _storage).GetGraphicAsync(9001));
            Assert.Null(await new GraphicRepository(Settings(), _storage).GetGraphicAsync(1));
        }

        [Fact]
        public async Task NonZeroErrorCode_BecomesApiExceptionWithItsCode()
        {
            var login = new LoginRepository(Settings(), _storage);
            var wrongPassword = await Assert.ThrowsAsync<ApiException>(() => login.LoginAsync(new Login { Email = "demo", Password = "wrong" }));
            var unknownUser = await Assert.ThrowsAsync<ApiException>(() => login.LoginAsync(new Login { Username = "nobody", Password = "x" }));
            Assert.NotEqual(0, wrongPassword.Code);
            Assert.NotEqual(wrongPassword.Code, unknownUser.Code);
            Assert.False(string.IsNullOrEmpty(wrongPassword.Description));

            var wrongCode = await Assert.ThrowsAsync<ApiException>(() => new AccountRepository(Settings(), _storage)
                .RegistrationValidateSmsAsync(new SmsValidationRequest { MobileNumber = "+31600000009", ValidationCode = "000000" }));
            Assert.Equal(41, wrongCode.Code);
        }

        [Fact]
        public async Task TokenHeader_OnlyWhenThereIsAToken()
        {
            var withoutToken = await Assert.ThrowsAsync<ApiException>(() => new AccountRepository(Settings(), _storage).GetAccountAsync());
            Assert.Equal((int)RequestCode.TOKEN__WRONG, withoutToken.Code);

            var account = await new AccountRepository(Settings(await LogInAsync()), _storage).GetAccountAsync();
            Assert.Equal("Demo", account.Response.FirstName);
        }

        [Fact]
        public async Task CallerHeaders_ReplaceTheDefaults()
        {
            var token = await LogInAsync();
            // Sent next to the default, "not-a-token" would spoil the token header.
            var probe = new ProbeRepository(Settings("not-a-token"), _storage);
            var transactions = await probe.Post<ApiDataResult<List<Transaction>>>("/api-rest/usertransactions",
                new SubscriptionTransactionsRequest(), new Dictionary<string, string> { { "token", token } });
            Assert.NotEmpty(transactions.Response);

            // The SMS request carries the reCAPTCHA token in the token header.
            var sent = await new AccountRepository(Settings(token), _storage).RegistrationSendSmsAsync(
                new SmsValidationRequest { MobileNumber = "+31600000001" }, new Dictionary<string, string> { { "token", "recaptcha-token" } });
            Assert.True(sent.Response);
            Assert.Matches("^[0-9]{6}$", _server.SmsCode("+31600000001"));
        }

        [Fact]
        public async Task LoginRepository_LogsIn_ChangesPassword_LogsOut()
        {
            var login = await new LoginRepository(Settings(), _storage).LoginAsync(new Login { Username = "jan", Password = "jan12345" });
            Assert.False(string.IsNullOrEmpty(login.LoggedIn.Token));
            Assert.Single(login.ActiveSessions);

            var repository = new LoginRepository(Settings(login.LoggedIn.Token), _storage);
            await repository.ChangePasswordAsync(new ChangePassword { OldPassword = "jan12345", NewPassword = "jan-new-1" });
            await Assert.ThrowsAsync<ApiException>(() => LogInAsync("jan", "jan12345"));
            await repository.ChangePasswordAsync(new ChangePassword { OldPassword = "jan-new-1", NewPassword = "jan12345" });

            await repository.LogoutAsync();
            var afterLogout = await Assert.ThrowsAsync<ApiException>(() => repository.LogoutAsync());
            Assert.Equal((int)RequestCode.TOKEN__WRONG, afterLogout.Code);
        }

        [Fact]
        public async Task MessagingRepository_StartsAChat_AndReadsItTranslated()
        {
            var messaging = new MessagingRepository(Settings(await LogInAsync()), _storage);
            var topic = (await messaging.GetTopics(nameof(EServiceType.ELECTRICITY))).Response.First(t => t.ServiceTypeEnum == EServiceType.ELECTRICITY);
            var chat = (await messaging.StartChat(new StartChat { TopicId = topic.TopicId, ContentMessage = "Hello" })).Response;
            await messaging.AddMessage(chat.ChatId, "Still there?");

            var messages = (await messaging.GetChatById(chat.ChatId, true)).Response;
            Assert.Equal(new[] { "[en] Hello", "[en] Still there?" }, messages.Select(m => m.ContentMessage));
            Assert.Equal("Hello", (await messaging.GetChatById(chat.ChatId, false)).Response.First().ContentMessage);
            Assert.Contains((await messaging.GetChats()).Response, c => c.ChatId == chat.ChatId);
        }

        [Fact]
        public async Task PlatformRepository_ReadsPlatform_Texts_AndMaintenance()
        {
            var platform = new PlatformRepository(Settings(), new FakeStorage { Language = "nl" });
            Assert.True((await platform.GetPlatformsAsync("appwash")).Response.Single().AccountPrepaidAllowed);
            var texts = (await platform.GetPlatformTextsAsync()).Response;
            Assert.Equal("Stroom", texts.Single(t => t.Identifier == "EServiceType." + EServiceType.ELECTRICITY).Text);

            Assert.False((await platform.GetMaintenanceStatusAsync()).Show);
            _server.SetMaintenance(true);
            try
            {
                Assert.True((await platform.GetMaintenanceStatusAsync()).Show);
            }
            finally
            {
                _server.SetMaintenance(false);
            }

            var noStatus = new FakeApiSettings { BaseUrl = _server.BaseUrl, StatusUrl = _server.BaseUrl + "no-status" };
            Assert.Null(await new PlatformRepository(noStatus, _storage).GetMaintenanceStatusAsync());
        }

        [Fact]
        public async Task ReservationRepository_ReservesDaysAndASlot_AndCancels()
        {
            var token = await LogInAsync();
            var reservations = new ReservationRepository(Settings(token), _storage);
            var arrival = DateTime.Today.AddDays(30).AddHours(22);
            var stay = (await reservations.ReserveDaysAsync(new CreateDaysReservationModel
            {
                ServiceType = EServiceType.DayRental, StartDateUnix = arrival.ToUnix(), EndDateUnix = arrival.AddHours(28).ToUnix(),
                NumberOfPeople = 2, ObjectLength = "10"
            }, "HARBOR-1-B")).Response;
            // 2 nights x (1500 + 10 m x 150 + 2 x 100) + 250 reservation fee + 2 nights x 2 persons x 125 tourist tax
            Assert.Equal(7150, stay.TotalCostsCents);

            var subscriptionId = (await new AccountRepository(Settings(token), _storage).GetSubcriptionAsync()).Response.SubscriptionId;
            Assert.Contains((await reservations.GetSubscriptionReservationsAsync(subscriptionId)).Response, r => r.ReservationId == stay.ReservationId);
            var startDays = (await reservations.GetNotAvailableStartDaysAsync("HARBOR-1-B", EServiceType.DayRental)).Response;
            Assert.Contains(startDays, d => d.ReservationStartUnix == 0 && d.ReservationEnd == DateTime.Today);
            Assert.Equal(EReservationState.CANCELED, (await reservations.CancelReservationAsync(stay.ReservationId)).Response.StateEnum);

            var slot = (await reservations.ReserveLocationAsync(new CreateLocationReservationModel
            {
                LocationId = "LAUNDRY-1", ServiceType = EServiceType.WASHING_MACHINE, StartReservation = DateTime.Today.AddDays(1).AddHours(10)
            })).Response;
            var taken = (await reservations.GetReservedTimeSlotsAsync(new GetTimeSlotRequest
            {
                LocationId = "LAUNDRY-1", ServiceType = EServiceType.WASHING_MACHINE, ForDate = DateTime.Today.AddDays(1)
            })).Response;
            Assert.Contains(taken, t => t.ReservationStart == slot.StartDate && t.ReservationEnd == slot.EndDate);
        }

        /// <summary>Reaches BaseRepository's protected calls.</summary>
        private class ProbeRepository : BaseRepository
        {
            public ProbeRepository(IApiSettings apiSettings, ILocalStorageService localStorageService) : base(apiSettings, localStorageService)
            {
            }

            public Task<ApiBaseResult> Get(string path) => GetAsync<ApiBaseResult>(path);

            public Task<T> Post<T>(string path, object body, Dictionary<string, string> headers) where T : IApiBaseResult =>
                PostAsync<T, object>(path, body, headers);
        }

        private class FakeApiSettings : IApiSettings
        {
            public string BaseUrl { get; set; }
            public string Platform { get; set; } = "appwash";
            public string StatusUrl { get; set; }
            public string Token { get; set; }
            public Task<string> GetUserToken() => Task.FromResult(Token);
        }

        /// <summary>Holds only the language the repositories send (the one string setting they read).</summary>
        private class FakeStorage : ILocalStorageService
        {
            public string Language { get; set; }

            public T Get<T>(Keys key) => typeof(T) == typeof(string) ? (T)(object)Language : default;
            public void Set<T>(Keys key, T data) { }
            public void Remove(Keys key) { }
            public void Clear() { }
            public Task<T> GetSecureAsync<T>(Keys key) => Task.FromResult<T>(default);
            public Task SetSecureAsync<T>(Keys key, T data) => Task.CompletedTask;
            public Task<SavedAccount> GetSavedAccountAsync() => Task.FromResult<SavedAccount>(null);
            public List<PlatformTextObject> GetQuestionTranslations() => null;
        }
    }
}
