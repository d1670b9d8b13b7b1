/*
 * Holds login data as one JSON object: credentials and identifiers, language, session token,
 * device notification token, app OS and version, and a set of permission flags such as managing
 * others, starting for others, viewing invoices and administrator rights.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class Login
    {
        [JsonProperty("email")]
        public string Email { get; set; }
        
        [JsonProperty("password")]
        public string Password { get; set; }
        
        [JsonProperty("username")]
        public string Username { get; set; }
        
        [JsonProperty("externalId")]
        public string ExternalId { get; set; }
        
        /// <summary>
        /// The property name differs from its JSON key (language), just as NotificationToken maps
        /// to fcmToken, so trace values by key when following where they come from.
        /// </summary>
        [JsonProperty("language")]
        public string LanguageCode { get; set; }
        
        [JsonProperty("token")]
        public string Token { get; set; }
        
        /// <summary>
        /// The bool flags are non-nullable, so any flag absent from the JSON reads as false.
        /// </summary>
        [JsonProperty("offlineAllowed")]
        public bool OfflineAllowed { get; set; }
        
        [JsonProperty("manageOthers")]
        public bool ManageOthers { get; set; }
        
        [JsonProperty("startMultiple")]
        public bool StartMultiple { get; set; }
        
        [JsonProperty("startForOthers")]
        public bool StartForOthers { get; set; }
        
        [JsonProperty("fcmToken")]
        public string NotificationToken { get; set; }
        
        [JsonProperty("appOS")]
        public string AppOS { get; set; }
        
        [JsonProperty("appVersion")]
        public string AppVersion { get; set; }
        
        [JsonProperty("timeForReview")]
        public bool TimeForReview { get; set; }
        
        [JsonProperty("viewInvoice")]
        public bool ViewInvoice { get; set; }
        
        [JsonProperty("administrator")]
        public bool Administrator { get; set; }
        
        [JsonProperty("apiMessagePermission")]
        public bool ApiMessagePermission { get; set; }
    }
}
