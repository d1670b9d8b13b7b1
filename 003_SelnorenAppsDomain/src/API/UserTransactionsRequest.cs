/*
 * Holds the filters of a user transactions request, read and written as JSON under the attribute
 * names.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class UserTransactionsRequest
    {
		[JsonProperty("subscriptionId")]
		public string SubscriptionId { get; set; }
		[JsonProperty("label")]
		public string Label { get; set; }
		/// <summary>
		/// Nullable, so a request can leave the active filter unset.
		/// </summary>
		[JsonProperty("active")]
		public bool? Active { get; set; }
    }
}
