/*
 * Holds the JSON body for account creation, sent through IAccountRepository.CreateAccountAsync,
 * which answers with a LoginResponse. It carries personal and invoice address data, bank data,
 * login credentials, mobiles, preferences and a terms answer. Each property is written under the
 * key named in its attribute, so renaming a key changes what is sent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Selnoren.Apps.Domain.API.Requests
{
    public class CreateAccountRequest
    {
        /// <summary>
        /// Nullable so the sublabel can stay unset; when set, StringEnumConverter writes the member
        /// name.
        /// </summary>
        [JsonProperty("sublabel")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ESublabelConstants? SubLabel { get; set; }

        [JsonProperty("salutations")]
        public string Salutations { get; set; }

        [JsonProperty("businessName")]
        public string BusinessName { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("street")]
        public string Street { get; set; }

        [JsonProperty("street2")]
        public string Street2 { get; set; }

        [JsonProperty("zip")]
        public string Zip { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        /// <summary>
        /// The invoice address keys use snake case, unlike the personal address keys above, and
        /// must match exactly.
        /// </summary>
        [JsonProperty("invoice_street")]
        public string InvoiceStreet { get; set; }

        [JsonProperty("invoice_street2")]
        public string InvoiceStreet2 { get; set; }

        [JsonProperty("invoice_zip")]
        public string InvoiceZip { get; set; }

        [JsonProperty("emailNotification")]
        public bool EmailNotification { get; set; }

        [JsonProperty("invoice_city")]
        public string InvoiceCity { get; set; }

        [JsonProperty("invoice_country")]
        public string InvoiceCountry { get; set; }

        [JsonProperty("invoice_language")]
        public string InvoiceLanguage { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("iban")]
        public string Iban { get; set; }

        [JsonProperty("bic")]
        public string Bic { get; set; }

        [JsonProperty("chamberOfCommerce")]
        public string ChamberOfCommerce { get; set; }

        /// <summary>
        /// automatic_collection and account_prepaid are the same keys UpdateAccount sends for these
        /// flags.
        /// </summary>
        [JsonProperty("automatic_collection")]
        public bool AutomaticCollection { get; set; }

        [JsonProperty("account_prepaid")]
        public bool Prepaid { get; set; }

        [JsonProperty("userName")]
        public string Username { get; set; }

        /// <summary>
        /// Shares the validationCode key with SmsValidationRequest.
        /// </summary>
        [JsonProperty("validationCode")]
        public string ValidationCode { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        /// <summary>
        /// Sent under mobile as an array, whereas SmsValidationRequest sends a single string under
        /// the same key.
        /// </summary>
        [JsonProperty("mobile")]
        public Mobile[] Mobiles { get; set; }

        [JsonProperty("pushNotification")]
        public bool PushNotifications { get; set; }

        [JsonProperty("locationExternalId")]
        public string LocationExternalId { get; set; }

        [JsonProperty("tcVersion")]
        public string TcVersion { get; set; }

        /// <summary>
        /// Enum ToString yields the member name, so every new request carries the string ACCEPTED
        /// until it is overwritten.
        /// </summary>
        [JsonProperty("tcAcceptedAnswer")]
        public string TcAcceptedAnswer { get; set; } = ETCVersionAcceptedState.ACCEPTED.ToString();

        [JsonProperty("currency")]
        public string Currency { get; set; }
    }
}
