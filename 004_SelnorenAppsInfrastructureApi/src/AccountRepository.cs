/*
 * Maps account, subscription, SMS validation, prepaid balance, transaction and invoice operations
 * onto REST paths. Each method hands its request to one BaseRepository helper, which builds a
 * fresh client with the token, language and platform headers, sends the request and turns the
 * reply into a typed result. The JSON-returning calls fail with an exception on a non-200 status
 * or a non-zero ErrorCode in the body, while GetInvoiceFileAsync yields null on a non-success
 * status.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.API.Repositories;
using Selnoren.Apps.Domain.API.Requests;
using Selnoren.Apps.Domain.API.Responses;
using Selnoren.Apps.Domain.Services;

namespace Selnoren.Apps.Infrastructure.Api
{
    public class AccountRepository : BaseRepository, IAccountRepository
    {
        public AccountRepository(IApiSettings settings, ILocalStorageService localStorageService) : base(settings,
            localStorageService)
        {
        }

        public Task<LoginResponse> CreateAccountAsync(CreateAccountRequest request)
        {
            // LoginResponse goes through the same conversion as the other results, so it must
            // expose the ErrorCode that the base class checks.
            return PostAsync<LoginResponse, CreateAccountRequest>("/api-rest/account", request);
        }

        public Task<ApiDataResult<Subscription>> GetSubcriptionAsync()
        {
            return GetAsync<ApiDataResult<Subscription>>("/api-rest/subscription");
        }

        public Task<ApiDataResult<Account>> GetAccountAsync()
        {
            return GetAsync<ApiDataResult<Account>>("/api-rest/account");
        }

        public Task<ApiBaseResult> UpdateAccountAsync(UpdateAccount request)
        {
            return PutAsync<ApiBaseResult, UpdateAccount>("/api-rest/account", request);
        }


        public Task<ApiBaseResult> UpdateSubcriptionAsync(Subscription request)
        {
            return PutAsync<ApiBaseResult, Subscription>("/api-rest/subscription", request);
        }

        public Task<ApiDataResult<IEnumerable<Transaction>>> GetUserTransactionsAsync(SubscriptionTransactionsRequest request)
        {
            // Posts to the same path as GetSubscriptionTransactionsAsync but with default
            // serialization, so null request properties are sent as JSON nulls.
            return PostAsync<ApiDataResult<IEnumerable<Transaction>>, SubscriptionTransactionsRequest>(
                "/api-rest/usertransactions", request);
        }

        public Task<ApiDataResult<bool>> RegistrationSendSmsAsync(SmsValidationRequest request, Dictionary<string,string> headers)
        {
            // The extra headers are added after token, language and platform, and one with the
            // same name replaces that default value.
            return PostAsync<ApiDataResult<bool>, SmsValidationRequest>("/api-rest/login/validation", request, headers);
        }

        public Task<ApiDataResult<bool>> RegistrationValidateSmsAsync(SmsValidationRequest request)
        {
            // Same path as RegistrationSendSmsAsync; the PUT verb, not the path, selects
            // validation, and no extra headers are sent.
            return PutAsync<ApiDataResult<bool>, SmsValidationRequest>("/api-rest/login/validation", request);
        }

        public Task<GetPrepaidBalanceReponse> GetPrepaidBalanceAsync()
        {
            return GetAsync<GetPrepaidBalanceReponse>("/api-rest/account/getprepaid");
        }

        public Task<ApiDataResult<IEnumerable<PrepaidMutation>>> GetPrepaidMutationsAsync()
        {
            return GetAsync<ApiDataResult<IEnumerable<PrepaidMutation>>>("/api-rest/account/getprepaidmutations");
        }

        public Task<ApiBaseResult> PutFeedBackAsync(FeedBack request, string sessionId)
        {
            // sessionId is placed in the path exactly as given, with no escaping.
            return PutAsync<ApiBaseResult, FeedBack>($"/api-rest/subscription/feedback/{sessionId}", request);
        }

        public Task<ApiBaseResult> ReturnPrepaidBalanceAsync(ReturnPrepaidBalanceRequest request)
        {
            return PostAsync<ApiBaseResult, ReturnPrepaidBalanceRequest>(
                "/api-rest/account/returnprepaid", request);
        }
        public Task<ApiDataResult<IEnumerable<Transaction>>> GetSubscriptionTransactionsAsync(SubscriptionTransactionsRequest request)
        {
            // Passing null headers keeps the default set, and true for ignoreNull drops null
            // properties from the posted JSON; this is the only difference from
            // GetUserTransactionsAsync.
            return PostAsync<ApiDataResult<IEnumerable<Transaction>>, SubscriptionTransactionsRequest>(
                "/api-rest/usertransactions", request, null, true);
        }

        public Task<ApiBaseResult> PutSubscriptionReviewAsync(PutSubscriptionReviewRequest model)
        {
            return PutAsync<ApiBaseResult, PutSubscriptionReviewRequest>("/api-rest/subscription/review", model);
        }

        public Task<ApiBaseResult> EndAccountAndSubscriptionAsync(string accountId)
        {
            // Sends DELETE with no body, yet the reply is still read through ConvertResponseAsync,
            // so only a 200 with ErrorCode 0 counts as success.
            return DeleteAsync<ApiBaseResult>($"/api-rest/account/{accountId}");
        }

        public Task<ApiDataResult<List<InvoiceObject>>> GetAccountInvoicesAsync()
        {
            return GetAsync<ApiDataResult<List<InvoiceObject>>>($"/api-rest/account/invoices");
        }

        public Task<ApiDataResult<InvoiceObject>> GetInvoiceAsync(string invoiceId)
        {
            return GetAsync<ApiDataResult<InvoiceObject>>($"/api-rest/account/invoices/{invoiceId}");
        }

        public Task<byte[]> GetInvoiceFileAsync(string invoiceId)
        {
            // Returns the raw bytes for any 2xx status and null otherwise, with no JSON parsing or
            // ErrorCode check.
            return GetByteArrayAsync($"/api-rest/account/invoices/{invoiceId}/file");
        }
    }
}
