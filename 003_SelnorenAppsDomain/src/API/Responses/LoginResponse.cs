/*
 * Holds a login answer that adds the logged-in data and the active sessions to the base result
 * fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API.Responses
{
    public class LoginResponse : ApiBaseResult
    {
        [JsonProperty("activeSessions")]
        public IEnumerable<Session> ActiveSessions { get; set; }

        [JsonProperty("login")]
        public Login LoggedIn { get; set; }
    }
}
