/*
 * Plain state holder for the logged-in session: credentials, the token with its expiry, the
 * account and subscription ids, and permission flags. Every property has a public setter, and
 * there is no logic.
 */
namespace Selnoren.Apps.Domain.Database
{
    /// <summary>
    /// The logged-in user as kept in secure storage. ExpirationTimeStamp holds DateTime ticks in
    /// local time.
    /// </summary>
    public class SavedAccount
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public string ApiToken { get; set; }

        /// <summary>
        /// The ticks are in local time, so compare them with DateTime.Now.Ticks, not
        /// DateTime.UtcNow.Ticks. An unset value is 0.
        /// </summary>
        public long ExpirationTimeStamp { get; set; }

        public bool RememberMe { get; set; }

        public string AccountId { get; set; }

        public string SubscriptionId { get; set; }

        public string LocationExternalId { get; set; }

        public string Currency { get; set; }

        public bool ViewInvoicePermission { get; set; }

        public bool Administrator { get; set; }

        public bool ApiMessagePermission { get; set; }

        public bool IsPrepaidEnabled { get; set; }

        public bool IsMultipleTransactionsSupported { get; set; }

        public bool TcAcceptedAnswer { get; set; }
    }
}
