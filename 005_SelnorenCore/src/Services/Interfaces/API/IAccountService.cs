/*
 * Declares the asynchronous account operations the app calls: reading and updating the account,
 * login and logout, SMS-based registration, subscriptions and their transactions, prepaid balance,
 * invoices and feedback. Most members take no account identifier, so which account they act on is
 * left to state kept by the implementation. FormatPhoneNumber is the only member that returns its
 * value directly; every other member returns a Task.
 */
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.API.Responses;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selnoren.Core.Services.Interfaces.API
{
    public interface IAccountService
    {
        Task<Account> GetAccountAsync();
        Task<LoginResponse> LoginAsync(Login loginModel, bool rememberLogin);
        /// <summary>
        /// All four filters default to null, so a caller can pass any subset of them by name.
        /// </summary>
        Task<List<Transaction>> GetSubscriptionTransactionsAsync(int? start = null, int? count = null, bool? active = null, string transactionId = null);
        Task<Subscription> GetSubscriptionAsync();
        Task UpdateSubscriptionAsync(Subscription subscription);
        /// <summary>
        /// The phone number is passed as a country code plus a local number, the same pair that
        /// RegistrationValidateSmsAsync and FormatPhoneNumber take; success comes back as a bool.
        /// </summary>
        Task<bool> RegistrationSendSmsAsync(string countryPhoneCode, string phoneNumber, string recaptchaToken);
        Task<LoginResponse> RegistrationAccountInfoAsync(Register registerModel);
        Task<bool> RegistrationValidateSmsAsync(string countryPhoneCode, string phoneNumber, string validationCode);
        Task<GetPrepaidBalanceReponse> GetPrepaidBalanceAsync();
        Task<List<PrepaidMutation>> GetPrepaidMutationsAsync();
        Task UpdateAccountAsync(Account account);
        Task PutFeedBackAsync(FeedBack feedBack, string sessionId);
        Task ReturnPrepaidBalanceAsync(string accountId);
        Task PutSubscriptionReviewAsync(ESubscriptionReviewAnswer answer);
        Task EndAccountAndSubscriptionAsync(string accountId);
        Task<List<InvoiceObject>> GetAccountInvoicesAsync();
        Task ChangePasswordAsync(string newPassword, string oldPassword);
        string FormatPhoneNumber(string countryPhoneCode, string phoneNumber);
        Task<InvoiceObject> GetInvoiceAsync(string invoiceId);
        Task<byte[]> GetInvoiceFileAsync(string invoiceId);
        Task LogoutAsync();
    }
}
