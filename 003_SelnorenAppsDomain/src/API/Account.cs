/*
 * Plain data holder that Newtonsoft.Json fills from JSON and writes back to it. The JsonProperty
 * attribute ties each property to a fixed key, so a C# property can be renamed freely but a key
 * string cannot. When a key is missing, its string stays null and its flag stays false.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    /// <summary>
    /// Account as returned by the server; the JSON keys are those UpdateAccount sends back.
    /// </summary>
    public class Account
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

        /// <summary>
        /// The keys mix camelCase and snake_case. invoice_email, the invoice_* keys and the flag
        /// keys below must keep their underscores to match the wire format.
        /// </summary>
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
        /// A second address set for invoices, alongside street, street2, zip, city and country
        /// above. The two sets are independent fields.
        /// </summary>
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

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("iban")]
        public string Iban { get; set; }

        [JsonProperty("bic")]
        public string Bic { get; set; }

        [JsonProperty("automatic_collection")]
        public bool AutomaticCollection { get; set; }

        /// <summary>
        /// The C# name differs from its key, account_prepaid. SavedAccount has a property with the
        /// same C# name.
        /// </summary>
        [JsonProperty("account_prepaid")]
        public bool IsPrepaidEnabled { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }
    }
}
