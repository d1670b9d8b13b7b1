/*
 * Integration tests that run the repositories over HTTP against the server ServerFixture starts,
 * with one server shared by the whole class. Each test builds repositories from FakeApiSettings,
 * which carry the server URLs and an optional token, plus an empty FakeStorage. Tests log in first
 * whenever a call needs a token. The assertions pin down how BaseRepository treats responses: a
 * failed HTTP status throws HttpException, a non-zero error code in the body throws ApiException,
 * file and graphic reads return null on failure, and caller headers take the place of the default
 * ones. ProbeRepository opens the protected calls to the tests.
 */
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
        /// <summary>
        /// A single server lives for the whole class, so anything it records, such as SMS codes,
        /// carries over between tests.
        /// </summary>
        private readonly ServerFixture _server;
        /// <summary>
        /// xunit makes a new class instance per test, so each test gets its own storage object.
        /// </summary>
        private readonly FakeStorage _storage = new FakeStorage();

        public InfrastructureTests(ServerFixture server)
        {
            _server = server;
        }

        /// <summary>
        /// With no token given, Token stays null, and the token tests below show that the request
        /// then goes out without a token header.
        /// </summary>
        private FakeApiSettings Settings(string token = null) =>
            new FakeApiSettings { BaseUrl = _server.BaseUrl, StatusUrl = _server.StatusUrl, Token = token };

        /// <summary>
        /// Returns the session token from the login response, for building authorised settings.
        /// </summary>
        private async Task<string> LogInAsync(string user = "demo", string password = "demo1234") =>
            (await new LoginRepository(Settings(), _storage).LoginAsync(new Login { Email = user, Password = password })).LoggedIn.Token;

        [Fact]
        public async Task OnlyStatus200Counts_AndABlobIsNullOnAFailedStatus()
        {
            var probe = new ProbeRepository(Settings(), _storage);
            // The raw GetAsync call turns an unknown route into HttpException with status 404.
            var notFound = await Assert.ThrowsAsync<HttpException>(() => probe.Get("/api-rest/no-such-route"));
            Assert.Equal(HttpStatusCode.NotFound, notFound.StatusCode);
            // The same invoice file that works after login returns 401 when requested without a
            // token.
            var unauthorized = await Assert.ThrowsAsync<HttpException>(() => probe.Get("/api-rest/account/invoices/INV-2024-001/file"));
            Assert.Equal(HttpStatusCode.Unauthorized, unauthorized.StatusCode);

            var account = new AccountRepository(Settings(await LogInAsync()), _storage);
            // The invoice call returns the raw bytes, checked here by their PDF header.
            Assert.StartsWith("%PDF", Encoding.ASCII.GetString(await account.GetInvoiceFileAsync("INV-2024-001")));
            // An unknown invoice gives null instead of an exception.
            Assert.Null(await account.GetInvoiceFileAsync("INV-0000"));
            // Without a token the file call also gives null, although a plain GetAsync on that
            // path throws 401.
            Assert.Null(await new AccountRepository(Settings(), _storage).GetInvoiceFileAsync("INV-2024-001"));
            // Graphic 9001 exists on the server and graphic 1 does not.
            Assert.NotNull(await new GraphicRepository(Settings(), _storage).GetGraphicAsync(9001));
            Assert.Null(await new GraphicRepository(Settings(), _storage).GetGraphicAsync(1));
        }

        [Fact]
        public async Task NonZeroErrorCode_BecomesApiExceptionWithItsCode()
        {
            var login = new LoginRepository(Settings(), _storage);
            var wrongPassword = await Assert.ThrowsAsync<ApiException>(() => login.LoginAsync(new Login { Email = "demo", Password = "wrong" }));
            var unknownUser = await Assert.ThrowsAsync<ApiException>(() => login.LoginAsync(new Login { Username = "nobody", Password = "x" }));
            // Both failures arrive as ApiException. Each carries its own non-zero code and a
            // description from the response body.
            Assert.NotEqual(0, wrongPassword.Code);
            Assert.NotEqual(wrongPassword.Code, unknownUser.Code);
            Assert.False(string.IsNullOrEmpty(wrongPassword.Description));

            var wrongCode = await Assert.ThrowsAsync<ApiException>(() => new AccountRepository(Settings(), _storage)
                .RegistrationValidateSmsAsync(new SmsValidationRequest { MobileNumber = "+31600000009", ValidationCode = "000000" }));
            // The code in the response body is passed through unchanged.
            Assert.Equal(41, wrongCode.Code);
        }

        [Fact]
        public async Task TokenHeader_OnlyWhenThereIsAToken()
        {
            var withoutToken = await Assert.ThrowsAsync<ApiException>(() => new AccountRepository(Settings(), _storage).GetAccountAsync());
            // A missing token surfaces as an API error code, not as an HTTP status failure.
            Assert.Equal((int)RequestCode.TOKEN__WRONG, withoutToken.Code);

            var account = await new AccountRepository(Settings(await LogInAsync()), _storage).GetAccountAsync();
            // "Demo" is the first name the server holds for the demo user.
            Assert.Equal("Demo", account.Response.FirstName);
        }

        [Fact]
        public async Task CallerHeaders_ReplaceTheDefaults()
        {
            var token = await LogInAsync();
            // Sent next to the default, "not-a-token" would spoil the token header.
            var probe = new ProbeRepository(Settings("not-a-token"), _storage);
            // A non-empty list shows the server accepted the token given in the caller's header.
            var transactions = await probe.Post<ApiDataResult<List<Transaction>>>("/api-rest/usertransactions",
                new SubscriptionTransactionsRequest(), new Dictionary<string, string> { { "token", token } });
            Assert.NotEmpty(transactions.Response);

            // The SMS request carries the reCAPTCHA token in the token header.
            var sent = await new AccountRepository(Settings(token), _storage).RegistrationSendSmsAsync(
                new SmsValidationRequest { MobileNumber = "+31600000001" }, new Dictionary<string, string> { { "token", "recaptcha-token" } });
            // Here the caller's token header is a reCAPTCHA value, not the login token held in the
            // settings.
            Assert.True(sent.Response);
            // The server keeps the six-digit code it generated, and the fixture can read it back
            // by mobile number.
            Assert.Matches("^[0-9]{6}$", _server.SmsCode("+31600000001"));
        }

        [Fact]
        public async Task AFailedStatusRead_GivesNoMaintenanceStatus()
        {
            // StatusUrl points to a path the server does not serve.
            var noStatus = new FakeApiSettings { BaseUrl = _server.BaseUrl, StatusUrl = _server.BaseUrl + "no-status" };
            // The failed read returns null, not an exception.
            Assert.Null(await new PlatformRepository(noStatus, _storage).GetMaintenanceStatusAsync());
        }

        /// <summary>Reaches BaseRepository's protected calls.</summary>
        private class ProbeRepository : BaseRepository
        {
            public ProbeRepository(IApiSettings apiSettings, ILocalStorageService localStorageService) : base(apiSettings, localStorageService)
            {
            }

            public Task<ApiBaseResult> Get(string path) => GetAsync<ApiBaseResult>(path);

            /// <summary>
            /// The caller's header dictionary is passed straight to PostAsync, so tests control
            /// exactly which headers are sent.
            /// </summary>
            public Task<T> Post<T>(string path, object body, Dictionary<string, string> headers) where T : IApiBaseResult =>
                PostAsync<T, object>(path, body, headers);
        }

        private class FakeApiSettings : IApiSettings
        {
            public string BaseUrl { get; set; }
            public string Platform { get; set; } = "appwash";
            public string StatusUrl { get; set; }
            public string Token { get; set; }
            /// <summary>
            /// Hands the repositories the Token property as set, which may be null.
            /// </summary>
            public Task<string> GetUserToken() => Task.FromResult(Token);
        }

        /// <summary>Holds nothing: the repositories send no language.</summary>
        private class FakeStorage : ILocalStorageService
        {
            /// <summary>
            /// Every read returns the type's default value and every write is dropped, so no saved
            /// language or account reaches the requests.
            /// </summary>
            public T Get<T>(Keys key) => default;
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
