using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    /// <summary>
    /// Body for changing the password of the logged-in user.
    /// </summary>
    public class ChangePassword
    {
        [JsonProperty("oldPassword")]
        public string OldPassword { get; set; }

        [JsonProperty("newPassword")]
        public string NewPassword { get; set; }
    }
}
