/*
 * Turns account, login, registration, subscription, prepaid and feedback operations into
 * repository calls for the UI. Most methods first await CheckAuthenticationStatusAsync and then
 * call the repository inside a try whose catch hands ApiException to CheckApiError. The fallback
 * after the catch (default, null, false or an empty list) is returned only if CheckApiError
 * returns without throwing. Login and registration methods check the caller's model first and
 * throw domain exceptions before any request is made. Updates to data mirrored on the device
 * re-read the saved account from secure storage and write it back after the repository call
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.API.Repositories;
using Selnoren.Apps.Domain.API.Requests;
using Selnoren.Apps.Domain.API.Responses;
using Selnoren.Apps.Domain.Database;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Apps.Domain.Exceptions;
using Selnoren.Apps.Domain.Extensions;
using Selnoren.Apps.Domain.Services;
using Selnoren.Core.Helpers;
using Selnoren.Core.Services.Interfaces.API;
using Xamarin.Essentials;

namespace Selnoren.Core.Services.API
{
    public class AccountService : BaseService, IAccountService
    {
        private readonly IAccountRepository _accountRepository;
        private readonly ILoginRepository _loginRepository;
        /// <summary>
        /// Supplies the push notification token that is awaited during login.
        /// </summary>
        private readonly IFirebaseTokenHelper _fbTokenHelper;
        /// <summary>
        /// Only Platform is read from it, sent as the Label of transaction requests.
        /// </summary>
        private readonly IApiSettings _apiSettings;

        public AccountService(IAccountRepository accountRepository, ILoginRepository loginRepository, IFirebaseTokenHelper fbTokenHelper, ILocalStorageService localStorage, IApiSettings apiSettings) : base(localStorage)
        {
            _accountRepository = accountRepository;
            _loginRepository = loginRepository;
            _fbTokenHelper = fbTokenHelper;
            _apiSettings = apiSettings;
        }


        /// <summary>
        /// Returns the account of the logged in user
        /// </summary>
        /// <exception cref="ApiException">Throws server returned exceptions to the UI</exception>
        public async Task<Account> GetAccountAsync()
        {
            // Runs outside the try, so anything it throws reaches the caller without passing
            // through CheckApiError.
            await CheckAuthenticationStatusAsync();

            try
            {
                var account = await _accountRepository.GetAccountAsync();

                return account.Response;
            }
            catch (ApiException e)
            {
                CheckApiError(e);
            }

            // Reached only when CheckApiError returns; the caller then gets null.
            return default;
        }

        /// <summary>
        /// Calls the login
        /// </summary>
        public async Task<LoginResponse> GetLoginResponseAsync(Login loginModel, bool rememberLogin)
        {
            // Either Email or Username is enough; the check fails only when both are null, empty
            // or whitespace. It comes before the password check, so a model missing everything
            // reports the user name.
            if (string.IsNullOrWhiteSpace(loginModel.Email) && string.IsNullOrWhiteSpace(loginModel.Username))
            {
                throw new RaltelorException(ExceptionCode.ApiLoginUsernameMissing);
            }

            if (string.IsNullOrWhiteSpace(loginModel.Password))
            {
                throw new RaltelorException(ExceptionCode.ApiLoginPasswordMissing);
            }
            try
            {
                // These fields are written onto the caller's Login object before sending. For
                // example, version "2.1" and build "45" give AppVersion "2.1 (45)".
                loginModel.AppOS = DeviceInfo.Platform.ToString();
                loginModel.AppVersion = AppInfo.VersionString + " (" + AppInfo.BuildString + ")";
                // The token is awaited inside the try, so only an ApiException from it is routed
                // to CheckApiError.
                loginModel.NotificationToken = await _fbTokenHelper.Token;
                
                return await _loginRepository.LoginAsync(loginModel);

            }
            catch (ApiException e)
            {
                CheckApiError(e);
            }

            return default;
        }

        /// <summary>
        /// Get all active transaction
        /// </summary>
        /// <exception cref="ApiException">Throws server returned exceptions to the UI</exception>
        public async Task<List<Transaction>> GetTransactionsAsync()
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                // SubscriptionId comes from the stored account, so a saved account must exist, as
                // after login.
                var savedAccount = await LocalStorageService.GetSavedAccountAsync();

                // Active = true is the only difference from GetHistoryAsync's request. The as-cast
                // gives null, not an exception, if Response is not a List<Transaction>.
                return (await _accountRepository.GetUserTransactionsAsync(new UserTransactionsRequest
                {
                    SubscriptionId = savedAccount.SubscriptionId,
                    Active = true,
                    Label = _apiSettings.Platform
                })).Response as List<Transaction>;
            }
            catch (ApiException e)
            {
                CheckApiError(e);
            }

            // Empty-list fallback, used only when CheckApiError returns after an ApiException.
            return new List<Transaction>();
        }

        /// <exception cref="ApiException">Throws server returned exceptions to the UI</exception>
        public async Task<Subscription> GetSubscriptionAsync()
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                // A null repository result gives null rather than throwing.
                return (await _accountRepository.GetSubcriptionAsync())?.Response;
            }
            catch (ApiException e)
            {
                CheckApiError(e);
            }

            return null;
        }

        public async Task UpdateSubscriptionAsync(Subscription subscription)
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                var savedAccount = await LocalStorageService.GetSavedAccountAsync();

                // Decimal commas become dots before sending, so "12,5" becomes "12.5". This
                // changes the caller's object and requires PreviousObjectLength to be non-null.
                subscription.PreviousObjectLength = subscription.PreviousObjectLength.Replace(',', '.');

                await _accountRepository.UpdateSubcriptionAsync(subscription);

                // Runs only after the server update succeeds, so a failed update leaves the stored
                // LocationExternalId unchanged.
                savedAccount.LocationExternalId = subscription.LocationExternalId;
                await LocalStorageService.SetSecureAsync(Keys.SavedAccount, savedAccount);
            }
            catch (ApiException e)
            {
                CheckApiError(e);
            }
        }

        /// <summary>
        /// Gets all the transactions of the account from previous sessions
        /// </summary>
        /// <exception cref="ApiException">Throws server returned exceptions to the UI</exception>
        public async Task<List<Transaction>> GetHistoryAsync()
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                var savedAccount = await LocalStorageService.GetSavedAccountAsync();

                // Same request as GetTransactionsAsync but without Active, using the same
                // SubscriptionId and Platform label.
                return (await _accountRepository.GetUserTransactionsAsync(new UserTransactionsRequest { SubscriptionId = savedAccount.SubscriptionId, Label = _apiSettings.Platform  })).Response as List<Transaction>;
            }
            catch (ApiException e)
            {
                CheckApiError(e);
            }

            return new List<Transaction>();
        }

        public async Task<bool> RegistrationSendSmsAsync(Register registerModel)
        {
            // Accepts one or more ASCII digits and nothing else: "0612" passes, while "+49 612"
            // fails. A null PhoneNumber makes Regex.Match throw ArgumentNullException, which is
            // not turned into a RegistrationExeption.
            if(!(System.Text.RegularExpressions.Regex.Match(registerModel.PhoneNumber, @"^([0-9]{1,})$").Success))
            {
                throw new RegistrationExeption(ExceptionCodeRegister.PhoneNumberInvalidFormat);
            }

            try
            {
                var success = await _accountRepository.RegistrationSendSmsAsync(new SmsValidationRequest()
                {
                    MobileNumber = FormatPhoneNumber(registerModel),
                });
                // A null result counts as false.
                return success?.Response ?? false;
            }
            catch (ApiException e)
            {
                CheckApiError(e);
            }

            return false;
        }

        public async Task<LoginResponse> RegistrationAccountInfoAsync(Register registerModel)
        {
            #region Validations
            // The format check sits in its own try. Any exception other than RegistrationExeption,
            // such as ArgumentNullException from a null Email, is reported as
            // EmailAdressInvalidFormat. The RegistrationExeption catch must stay first so the
            // mismatch code survives.
            try
            {
                if(!(System.Text.RegularExpressions.Regex.Match(registerModel.Email, @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$").Success))
                {
                    throw new RegistrationExeption(ExceptionCodeRegister.EmailAdressInvalidFormat);
                }
                if(registerModel.Email != registerModel.RepeatEmail)
                {
                    throw new RegistrationExeption(ExceptionCodeRegister.EmailAdressRepeatMisMatch);
                }
            }
            catch(RegistrationExeption)
            {
                throw;
            }
            catch(Exception)
            {
                throw new RegistrationExeption(ExceptionCodeRegister.EmailAdressInvalidFormat);
            }

            // A password of fewer than 8 characters fails, for example a 7-character one; no other
            // strength rule is applied.
            if(string.IsNullOrEmpty(registerModel.Password1) || registerModel.Password1.Length < 8)
			{
                throw new RegistrationExeption(ExceptionCodeRegister.PasswordTooShort);
            }
            // Checked only after the length rule, so a short password reports PasswordTooShort
            // even if the repeat differs.
            if(string.IsNullOrEmpty(registerModel.Password2) || registerModel.Password1 != registerModel.Password2)
            {
                throw new RegistrationExeption(ExceptionCodeRegister.PasswordRepeatMisMatch);
            }
            // An empty Currency is reported with the CountryCodeEmpty code.
            if(string.IsNullOrEmpty(registerModel.Currency))
            {
                throw new RegistrationExeption(ExceptionCodeRegister.CountryCodeEmpty);
            }
            #endregion

            try
            {
                // InvoiceLanguage and Language both come from the stored app language.
                // EmailNotification and PushNotifications are always sent as true, so none of
                // these come from the form.
                return await _accountRepository.CreateAccountAsync(new CreateAccountRequest()
                {
                    Salutations = registerModel.Gender,
                    FirstName = registerModel.FirstName,
                    LastName = registerModel.LastName,
                    Email = registerModel.Email,
                    Street = registerModel.Address,
                    EmailNotification = true,
                    Zip = registerModel.ZipCode,
                    City = registerModel.City,
                    Country = registerModel.Country,
                    Iban = registerModel.Iban,
                    Bic = registerModel.Bic,
                    Username = registerModel.Email,
                    Password = registerModel.Password1,
                    ValidationCode = registerModel.ValidationCode,
                    AutomaticCollection = registerModel.AutoCollection,
                    Prepaid = registerModel.Prepaid,
                    InvoiceLanguage = LocalStorageService.Get<string>(Keys.SelectedLanguageCultureInfoName),
                    LocationExternalId = registerModel.LocationExternalId,
                    Language = LocalStorageService.Get<string>(Keys.SelectedLanguageCultureInfoName),
                    PushNotifications = true,
                    TcVersion = registerModel.TcVersion,
                    Currency = registerModel.Currency,
                    Mobiles = new []
                    {
                        new Mobile()
                        {
                            // Built by the same helper as the SMS send and validate steps, so the
                            // registered number matches the one the code was sent to.
                            Number = FormatPhoneNumber(registerModel),
                            Notification = false
                        }
                    }
                });
            }
            catch (ApiException e)
            {
                CheckApiError(e);
            }

            return null;
        }

        public async Task<bool> RegistrationValidateSmsAsync(Register registerModel)
        {
            // A blank or whitespace-only code is rejected locally, without a server call.
            if (string.IsNullOrWhiteSpace(registerModel.ValidationCode))
            {
                throw new RegistrationExeption(ExceptionCodeRegister.ValidationCodeRequired);
            }

            try
            {
                var success = await _accountRepository.RegistrationValidateSmsAsync(new SmsValidationRequest()
                {
                    MobileNumber = FormatPhoneNumber(registerModel),
                    ValidationCode = registerModel.ValidationCode
                });
                return success?.Response ?? false;
            }
            catch (ApiException e)
            {
                CheckApiError(e);
            }

            return false;
        }

        public async Task<GetPrepaidBalanceReponse> GetPrepaidBalanceAsync()
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                // The repository's response object is returned as is, not its Response member as
                // in the other getters.
                return await _accountRepository.GetPrepaidBalanceAsync();
            }
            catch (ApiException e)
            {
                CheckApiError(e);
            }

            return default;
        }

        public async Task<List<PrepaidMutation>> GetPrepaidMutationsAsync()
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                // No null-conditional here; the as-cast gives null if Response is another type.
                return (await _accountRepository.GetPrepaidMutationsAsync()).Response as List<PrepaidMutation>;
            }
            catch (ApiException e)
            {
                CheckApiError(e);
            }

            return new List<PrepaidMutation>();
        }

        public async Task UpdateAccountAsync(Account account)
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                // The server receives an UpdateAccount copied from the account, not the Account
                // itself.
                var updateAccount = new UpdateAccount();
                updateAccount.Copy(account);

                await _accountRepository.UpdateAccountAsync(updateAccount);

                // After a successful update, only IsPrepaidEnabled is mirrored into the stored
                // account; a saved account must already exist.
                var savedAccount = await LocalStorageService.GetSavedAccountAsync();
                savedAccount.IsPrepaidEnabled = account.IsPrepaidEnabled;
                await LocalStorageService.SetSecureAsync(Keys.SavedAccount, savedAccount);
            }
            catch (ApiException e)
            {
                CheckApiError(e);
            }
        }

        public async Task PutFeedBackAsync(FeedBack feedBack, string sessionId)
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                // Overwrites any time the caller set with the current local time, converted by
                // ToUnix just before sending.
                feedBack.FeedbackTime = DateTime.Now.ToUnix();
                await _accountRepository.PutFeedBackAsync(feedBack, sessionId);
            }
            catch (ApiException e)
            {
                CheckApiError(e);
            }
        }

        public async Task ReturnPrepaidBalanceAsync(string accountId)
        {
            await this.CheckAuthenticationStatusAsync();

            try
            {
                await this._accountRepository.ReturnPrepaidBalanceAsync(new ReturnPrepaidBalanceRequest() { AccountId = accountId });
            }
            catch(ApiException ex)
            {
                CheckApiError(ex);
            }
        }

        private string FormatPhoneNumber(Register model)
        {
            // Requires a non-empty PhoneNumber, since index 0 is read. One leading zero is
            // replaced by the country code, so code "49" with "0612" or "612" both give "49612".
            // Of the callers here, only RegistrationSendSmsAsync checks the number first.
            if (model.PhoneNumber[0] == '0')
            {
                return model.PhoneCountryCode + model.PhoneNumber.Remove(0, 1);
            }
            return model.PhoneCountryCode + model.PhoneNumber;
        }

        public async Task PutSubscriptionReviewAsync(ESubscriptionReviewAnswer answer)
        {
            await CheckAuthenticationStatusAsync();

            try
            {
                // The enum member's name is sent as the answer text.
                await _accountRepository.PutSubscriptionReviewAsync(new PutSubscriptionReviewRequest()
                {
                    Answer = answer.ToString(),
                });
            }
            catch (ApiException e)
            {
                CheckApiError(e);
            }
        }

        public async Task EndAccountAndSubscriptionAsync(string accountId)
        {
            try
            {
                // Unlike most methods here, no authentication check precedes this call or the one
                // in EndSubscriptionAsync.
                await this._accountRepository.EndAccountAndSubscriptionAsync(accountId);
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }
        }

        public async Task EndSubscriptionAsync(string subscriptionId)
        {
            try
            {
                await this._accountRepository.EndSubscriptionAsync(subscriptionId);
            }
            catch (ApiException ex)
            {
                CheckApiError(ex);
            }
        }
    }
}
