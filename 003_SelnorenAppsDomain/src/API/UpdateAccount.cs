/*
 * Holds the JSON body for an account update, sent through IAccountRepository.UpdateAccountAsync.
 * It carries personal, address, invoice, bank, prepaid and currency data under the keys named in
 * its attributes. Copy overwrites most fields from an Account, after which single properties can
 * be changed before sending. Properties Copy leaves out keep whatever they held, so a fresh
 * instance sends their defaults unless they are set.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class UpdateAccount
    {
        [JsonProperty("externalId")]
        public string ExternalId { get; set; }

        [JsonProperty("salutations")]
        public string Salutations { get; set; }

        [JsonProperty("businessName")]
        public string BusinessName { get; set; }

        [JsonProperty("vatNumber")]
        public string VatNumber { get; set; }

        [JsonProperty("chamberOfCommerce")]
        public string ChamberOfCommerce { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("invoice_email")]
        public string InvoiceEmail { get; set; }

        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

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
        /// Copy does not set this flag, so on a fresh instance it stays false unless assigned.
        /// </summary>
        [JsonProperty("has_invoice_address")]
        public bool HasInvoiceAddress { get; set; }

        [JsonProperty("invoice_street")]
        public string InvoiceStreet { get; set; }

        [JsonProperty("invoice_street2")]
        public string InvoiceStreet2 { get; set; }

        [JsonProperty("invoice_zip")]
        public string InvoiceZip { get; set; }

        [JsonProperty("invoice_city")]
        public string InvoiceCity { get; set; }

        [JsonProperty("invoice_country")]
        public string InvoiceCountry { get; set; }

        /// <summary>
        /// Copy does not set InvoiceLanguage, so on a fresh instance it stays null unless assigned.
        /// </summary>
        [JsonProperty("invoice_language")]
        public string InvoiceLanguage { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("iban")]
        public string Iban { get; set; }

        [JsonProperty("bic")]
        public string Bic { get; set; }

        /// <summary>
        /// A whole number of cents; Copy leaves it untouched, so a fresh instance holds 0.
        /// </summary>
        [JsonProperty("prepaidCentsThreshold")]
        public int PrepaidCentsThreshold { get; set; }

        [JsonProperty("automatic_collection")]
        public bool AutomaticCollection { get; set; }

        /// <summary>
        /// Shares the account_prepaid key with CreateAccountRequest.Prepaid.
        /// </summary>
        [JsonProperty("account_prepaid")]
        public bool IsPrepaidEnabled { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        /// <summary>
        /// Assigns each matching Account property in turn, nulls included, so it replaces values
        /// rather than merging them. A null account throws NullReferenceException on the first
        /// read. HasInvoiceAddress, InvoiceLanguage and PrepaidCentsThreshold are not assigned and
        /// keep their current values.
        /// </summary>
        public void Copy(Account account)
        {
            ExternalId = account.ExternalId;
            Salutations = account.Salutations;
            BusinessName = account.BusinessName;
            FirstName = account.FirstName;
            LastName = account.LastName;
            Street = account.Street;
            Street2 = account.Street2;
            Zip = account.Zip;
            City = account.City;
            Country = account.Country;
            InvoiceStreet = account.InvoiceStreet;
            InvoiceStreet2 = account.InvoiceStreet2;
            InvoiceZip = account.InvoiceZip;
            InvoiceCity = account.InvoiceCity;
            InvoiceCountry = account.InvoiceCountry;
            Language = account.Language;
            Iban = account.Iban;
            Bic = account.Bic;
            ChamberOfCommerce = account.ChamberOfCommerce;
            AutomaticCollection = account.AutomaticCollection;
            InvoiceEmail = account.InvoiceEmail;
            PhoneNumber = account.PhoneNumber;
            VatNumber = account.VatNumber;
            IsPrepaidEnabled = account.IsPrepaidEnabled;
            Currency = account.Currency;
        }
    }
}
