/*
 * Account, login, registration, subscription, prepaid and invoice calls go to the account and
 * login repositories and come back as domain objects. Most methods first await
 * CheckAuthenticationStatusAsync, then call a repository inside a try; an ApiException goes to
 * CheckApiError, and if that returns, the method hands back a fallback such as null, false or an
 * empty list. Several methods also update the saved account in local storage, written under
 * Keys.SavedAccount, after the server call succeeds. The SMS and account-creation calls all build
 * the phone number through FormatPhoneNumber, so each call sends the number in the same form.
 */
using Selnoren.Apps.Domain;
using Selnoren.Core.Helpers;
using Selnoren.Core.Services.Interfaces.API;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.API.Repositories;
using Selnoren.Apps.Domain.API.Requests;
using Selnoren.Apps.Domain.API.Responses;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Apps.Domain.Exceptions;
using Selnoren.Apps.Domain.Extensions;
using Selnoren.Apps.Domain.Services;
using MvvmCross;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Selnoren.Core.Services.API
{
    public partial class AccountService : BaseService, IAccountService
    {
        /// <summary>
        /// Only localStorage goes to the base class; the code below reaches storage through
        /// LocalStorageService, while the other dependencies sit in the fields assigned here.
        /// </summary>
        public AccountService(IAccountRepository accountRepository, ILoginRepository loginRepository, IFirebaseTokenHelper fbTokenHelper, ILocalStorageService localStorage, IApiSettings apiSettings, IAppSettings appSettings) : base(localStorage)
        {
            _accountRepository = accountRepository;
            _loginRepository = loginRepository;
            _fbTokenHelper = fbTokenHelper;
            _apiSettings = apiSettings;
            _appSettings = appSettings;
        }

        public async Task<Account> GetAccountAsync()
        {
            // The authentication check runs before the try, so any exception it throws,
            // ApiException included, reaches the caller instead of the catch below.
            await CheckAuthenticationStatusAsync();

            try
            {
                var result = await _accountRepository.GetAccountAsync();
                // Unlike GetSubscriptionAsync, result is not null-checked here, so a null
                // repository result throws NullReferenceException, which the catch does not
                // handle.
                return result.Response;
            }
            catch (ApiException ex)
            {
                // If CheckApiError returns without throwing, the caller gets null instead of an
                // account.
                CheckApiError(ex);
                return null;
            }
        }

        public async Task<LoginResponse> LoginAsync(Login loginModel, bool rememberLogin)
        {
            // Either identifier is enough: an empty Email with Username "abc" passes, and the
            // exception is thrown only when both are blank or whitespace.
            if (string.IsNullOrWhiteSpace(loginModel.Email) && string.IsNullOrWhiteSpace(loginModel.Username))
            {
                throw new RaltelorException(ExceptionCode.UsernameRequired);
            }

            if (string.IsNullOrWhiteSpace(loginModel.Password))
            {
                throw new RaltelorException(ExceptionCode.PasswordRequired);
            }

            try
            {
                // These writes change the caller's loginModel. With VersionString "2.1" and
                // BuildString "45", AppVersion becomes "2.1 (45)".
                loginModel.AppOS = DeviceInfo.Platform.ToString();
                loginModel.AppVersion = AppInfo.VersionString + " (" + AppInfo.BuildString + ")";

                // The notification token is awaited inside the try, so only an ApiException from
                // it is turned into a null result; any other exception propagates.
                loginModel.NotificationToken = await _fbTokenHelper.Token;

                return await _loginRepository.LoginAsync(loginModel);
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
                return null;
            }
        }

        /// <summary>
        /// Logout skips the authentication check, so it runs even when the session is not
        /// confirmed.
        /// </summary>
        public async Task LogoutAsync()
        {
            try
            {
                await _loginRepository.LogoutAsync();
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }
        }

        public async Task<List<Transaction>> GetSubscriptionTransactionsAsync(int? start = null, int? count = null, bool? active = null, string transactionId = null)
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                // The saved account supplies the SubscriptionId, so the transaction query always
                // targets the locally stored subscription.
                var savedAccount = await LocalStorageService.GetSavedAccountAsync();
                var request = new SubscriptionTransactionsRequest
                {
                    Start = start,
                    Count = count,
                    SubscriptionId = savedAccount.SubscriptionId,
                    Label = _apiSettings.Platform,
                    Active = active,
                    TransactionId = transactionId
                };

                var result = await _accountRepository.GetSubscriptionTransactionsAsync(request);

                // The as cast yields null when Response is not a List<Transaction>, so callers can
                // get null on success but an empty list after an API error.
                return result.Response as List<Transaction>;
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
                return new List<Transaction>();
            }
        }

        public async Task<Subscription> GetSubscriptionAsync()
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                var result = await _accountRepository.GetSubcriptionAsync();
                // A null repository result gives null here instead of throwing.
                return result?.Response;
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
                return null;
            }
        }

        public async Task UpdateSubscriptionAsync(Subscription subscription)
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                var savedAccount = await LocalStorageService.GetSavedAccountAsync();

                // Commas become dots, so "12,5" is sent as "12.5"; this changes the caller's
                // subscription, and a null PreviousObjectLength throws NullReferenceException
                // outside the ApiException catch.
                subscription.PreviousObjectLength = subscription.PreviousObjectLength.Replace(',', '.');

                await _accountRepository.UpdateSubcriptionAsync(subscription);
                // The subscription is fetched again after the update so the username comes from
                // the server's copy; an ApiException from either call skips the local write.
                var result = await _accountRepository.GetSubcriptionAsync();
                
                // LocationExternalId comes from the object that was sent, while Username comes
                // from the re-fetched subscription.
                savedAccount.LocationExternalId = subscription.LocationExternalId;
                savedAccount.Username = result.Response.Username;

                // Same storage key that UpdateAccountAsync and ChangePasswordAsync write, so each
                // overwrites the whole saved account.
                await LocalStorageService.SetSecureAsync(Keys.SavedAccount, savedAccount);
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }
        }

        public async Task<bool> RegistrationSendSmsAsync(string countryPhoneCode, string phoneNumber, string recaptchaToken)
        {
            try
            {
                // The reCAPTCHA token is passed in a separate dictionary under the key "token"
                // rather than in the request body.
                var result = await _accountRepository.RegistrationSendSmsAsync(new SmsValidationRequest
                {
                    SubLabel = _appSettings.SubLabel,
                    MobileNumber = FormatPhoneNumber(countryPhoneCode, phoneNumber),
                    SourceChannel = GetSourceChannel()
                }, new Dictionary<string, string>
                {
                    { "token", recaptchaToken }
                });

                // A null result or a null Response both count as a failed send.
                return result?.Response ?? false;
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
                return false;
            }
        }

        public async Task<LoginResponse> RegistrationAccountInfoAsync(Register registerModel)
        {
            try
            {
                // The email doubles as the username, Language and InvoiceLanguage both use the
                // stored culture name, and email and push notifications are always requested.
                return await _accountRepository.CreateAccountAsync(new CreateAccountRequest
                {
                    SubLabel = _appSettings.SubLabel,
                    Salutations = registerModel.Gender,
                    FirstName = registerModel.FirstName,
                    LastName = registerModel.LastName,
                    Email = registerModel.Email,
                    Street = registerModel.Address,
                    Street2 = registerModel.Address2,
                    EmailNotification = true,
                    Zip = registerModel.ZipCode,
                    City = registerModel.City,
                    Country = registerModel.Country,
                    Iban = registerModel.Iban,
                    Bic = registerModel.Bic,
                    Username = registerModel.Email,
                    Password = registerModel.Password,
                    ValidationCode = registerModel.ValidationCode,
                    AutomaticCollection = registerModel.AutoCollection,
                    Prepaid = registerModel.Prepaid,
                    InvoiceLanguage = LocalStorageService.Get<string>(Keys.SelectedLanguageCultureInfoName),
                    Language = LocalStorageService.Get<string>(Keys.SelectedLanguageCultureInfoName),
                    PushNotifications = true,
                    TcVersion = registerModel.TcVersion,
                    Currency = registerModel.Currency,
                    Mobiles = new []
                    {
                        new Mobile
                        {
                            // Formatted the same way as in the SMS calls, so the number matches
                            // the one that got the validation code.
                            Number = FormatPhoneNumber(registerModel.PhoneCountryCode, registerModel.PhoneNumber),
                            Notification = false
                        }
                    }
                });
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
                return null;
            }
        }

        public async Task<bool> RegistrationValidateSmsAsync(string countryPhoneCode, string phoneNumber, string validationCode)
        {
            try
            {
                // Unlike the send request, validation carries the code but no source channel or
                // reCAPTCHA token.
                var result = await _accountRepository.RegistrationValidateSmsAsync(new SmsValidationRequest
                {
                    MobileNumber = FormatPhoneNumber(countryPhoneCode, phoneNumber),
                    ValidationCode = validationCode,
                    SubLabel = _appSettings.SubLabel
                });

                return result?.Response ?? false;
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
                return false;
            }
        }

        public async Task<GetPrepaidBalanceReponse> GetPrepaidBalanceAsync()
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                // The repository response is returned as is, without unwrapping a Response
                // property.
                return await _accountRepository.GetPrepaidBalanceAsync();
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
                return null;
            }
        }

        public async Task<List<PrepaidMutation>> GetPrepaidMutationsAsync()
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                var result = await _accountRepository.GetPrepaidMutationsAsync();
                
                // The same as cast applies: a Response of another list type yields null rather
                // than an empty list.
                return result.Response as List<PrepaidMutation>;
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
                return new List<PrepaidMutation>();
            }
        }

        public async Task UpdateAccountAsync(Account account)
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                var updateAccount = new UpdateAccount();
                // Account fields are copied into a separate UpdateAccount object, which is what
                // the repository receives.
                updateAccount.Copy(account);

                await _accountRepository.UpdateAccountAsync(updateAccount);

                var savedAccount = await LocalStorageService.GetSavedAccountAsync();
                // Only IsPrepaidEnabled is copied into the saved account, and only after the
                // server update has succeeded.
                savedAccount.IsPrepaidEnabled = account.IsPrepaidEnabled;
                await LocalStorageService.SetSecureAsync(Keys.SavedAccount, savedAccount);
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }
        }

        public async Task PutFeedBackAsync(FeedBack feedBack, string sessionId)
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                // Any existing FeedbackTime is overwritten with the current local time converted
                // by ToUnix.
                feedBack.FeedbackTime = DateTimeExtensions.ToUnix(DateTime.Now);
               await _accountRepository.PutFeedBackAsync(feedBack, sessionId);
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }
        }

        public async Task ReturnPrepaidBalanceAsync(string accountId)
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                await _accountRepository.ReturnPrepaidBalanceAsync(new ReturnPrepaidBalanceRequest
                {
                    AccountId = accountId
                });
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }
        }

        /// <summary>
        /// One leading zero is dropped before the country code is prefixed: "+31" with "0612345678"
        /// or "612345678" both give "+31612345678", and "00…" keeps one zero. An empty phoneNumber
        /// throws IndexOutOfRangeException and a null one NullReferenceException.
        /// </summary>
        public string FormatPhoneNumber(string countryPhoneCode, string phoneNumber)
        {
            if (phoneNumber[0] == '0')
            {
                return countryPhoneCode + phoneNumber.Remove(0, 1);
            }
            else
            {
                return countryPhoneCode + phoneNumber;
            }
        }

        public async Task PutSubscriptionReviewAsync(ESubscriptionReviewAnswer answer)
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                await _accountRepository.PutSubscriptionReviewAsync(new PutSubscriptionReviewRequest
                {
                    Answer = answer.ToString()
                });
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }
        }

        public async Task EndAccountAndSubscriptionAsync(string accountId)
        {
            try
            {
                // No authentication check precedes this call, unlike most account operations.
                await _accountRepository.EndAccountAndSubscriptionAsync(accountId);
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }
        }

        public async Task<List<InvoiceObject>> GetAccountInvoicesAsync()
        {
            try
            {
                var invoices = await _accountRepository.GetAccountInvoicesAsync();
                // Response is returned directly, so it can be null on success; an API error
                // returns an empty list instead.
                return invoices.Response;
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
                return new List<InvoiceObject>();
            }
        }

        public async Task<InvoiceObject> GetInvoiceAsync(string invoiceId)
        {
            try
            {
                var invoices = await _accountRepository.GetInvoiceAsync(invoiceId);
                return invoices.Response;
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
                return null;
            }
        }

        public async Task<byte[]> GetInvoiceFileAsync(string invoiceId)
        {
            try
            {
                // Raw file bytes from the repository, or null after an API error.
                return await _accountRepository.GetInvoiceFileAsync(invoiceId);
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
                return null;
            }
        }

        public async Task ChangePasswordAsync(string newPassword, string oldPassword)
        {
            try
            {
                // The stored password is updated only after the server accepts the change, so an
                // ApiException leaves the saved credentials untouched.
                await _loginRepository.ChangePasswordAsync(new ChangePassword() { NewPassword = newPassword, OldPassword = oldPassword });
                var savedAccount = await LocalStorageService.GetSavedAccountAsync();
                savedAccount.Password = newPassword;
                await LocalStorageService.SetSecureAsync(Keys.SavedAccount, savedAccount);
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }
        }
    }
}
