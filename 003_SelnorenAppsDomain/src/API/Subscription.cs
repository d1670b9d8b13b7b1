/*
 * Maps a subscription account with its login, its permission flags, its notification settings, its
 * mobiles and its terms-and-conditions state. TcAcceptedAnswerEnum reads and writes the raw
 * TcAcceptedAnswer string, so the enum view and the JSON field always match.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class Subscription
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("subscriptionId")]
        public string SubscriptionId { get; set; }

        /// <summary>
        /// The password is kept as an ordinary string and is serialized like any other field.
        /// </summary>
        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("offlineAllowed")]
        public bool OfflineAllowed { get; set; }

        [JsonProperty("manageOthers")]
        public bool ManageOthers { get; set; }

        [JsonProperty("startMultiple")]
        public bool StartMultiple { get; set; }

        [JsonProperty("startForOthers")]
        public bool StartForOthers { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("emailNotification")]
        public bool EmailNotifications { get; set; }

        [JsonProperty("pushNotification")]
        public bool PushNotifications { get; set; }

        [JsonProperty("mobile")]
        public IEnumerable<Mobile> Mobile { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("locationExternalId")]
        public string LocationExternalId { get; set; }

        /// <summary>
        /// This length is a string, not a number, as it is mapped from the JSON.
        /// </summary>
        [JsonProperty("previousObjectLength")]
        public string PreviousObjectLength { get; set; }

        [JsonProperty("previousObjectName")]
        public string PreviousObjectName { get; set; }

        [JsonProperty("previousObjectId")]
        public string PreviousObjectId { get; set; }

        [JsonProperty("tcAcceptedAnswer")]
        public string TcAcceptedAnswer { get; set; }

        [JsonProperty("tcVersion")]
        public string TcVersion { get; set; }

        [JsonIgnore]
        public ETCVersionAcceptedState TcAcceptedAnswerEnum
        {
            // A null, empty or unknown answer reads as NOT_ASKED.
            get => System.Enum.TryParse(TcAcceptedAnswer, out ETCVersionAcceptedState value)
                ? value
                : ETCVersionAcceptedState.NOT_ASKED;
            // This writes the member name, so setting a value and reading it back gives the same
            // member, and the name is what gets serialized.
            set => TcAcceptedAnswer = value.ToString();
        }

    }
}
