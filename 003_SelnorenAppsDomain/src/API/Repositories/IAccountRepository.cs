/*
 * Declares the asynchronous account operations: creating and reading accounts and subscriptions,
 * SMS registration checks, prepaid balance and mutations, feedback, reviews and invoices. Most
 * calls return ApiBaseResult or ApiDataResult<T>, so callers check ErrorCode and, for data calls,
 * read the Response payload. The balance and login results carry their fields on the result
 * itself, and the invoice file comes back as raw bytes with no error fields.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API.Requests;
using Selnoren.Apps.Domain.API.Responses;

namespace Selnoren.Apps.Domain.API.Repositories
{
    public interface IAccountRepository
    {
        Task<LoginResponse> CreateAccountAsync(CreateAccountRequest accountRequest);
        Task<ApiDataResult<Subscription>> GetSubcriptionAsync();
        Task<ApiDataResult<Account>> GetAccountAsync();
        Task<ApiBaseResult> UpdateAccountAsync(UpdateAccount account);
        Task<ApiBaseResult> UpdateSubcriptionAsync(Subscription subscription);
        Task<ApiDataResult<IEnumerable<Transaction>>> GetSubscriptionTransactionsAsync(SubscriptionTransactionsRequest request);
        /// <summary>
        /// Only this call takes a header dictionary besides its request model.
        /// </summary>
        Task<ApiDataResult<bool>> RegistrationSendSmsAsync(SmsValidationRequest model, Dictionary<string, string> headers);
        Task<ApiDataResult<bool>> RegistrationValidateSmsAsync(SmsValidationRequest model);
        Task<GetPrepaidBalanceReponse> GetPrepaidBalanceAsync();
        Task<ApiDataResult<IEnumerable<PrepaidMutation>>> GetPrepaidMutationsAsync();
        Task<ApiBaseResult> PutFeedBackAsync(FeedBack feedback, string sessionId);
        Task<ApiBaseResult> ReturnPrepaidBalanceAsync(ReturnPrepaidBalanceRequest request);
        Task<ApiBaseResult> PutSubscriptionReviewAsync(PutSubscriptionReviewRequest model);
        Task<ApiBaseResult> EndAccountAndSubscriptionAsync(string accountId);
        Task<ApiDataResult<List<InvoiceObject>>> GetAccountInvoicesAsync();
        Task<ApiDataResult<InvoiceObject>> GetInvoiceAsync(string invoiceId);
        Task<byte[]> GetInvoiceFileAsync(string invoiceId);
    }
}
