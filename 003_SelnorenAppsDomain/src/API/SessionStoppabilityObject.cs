/*
 * Maps whether a session can be stopped, together with the Unix time until which that answer
 * holds. Both are turned into typed values when read.
 */
using System;

using Selnoren.Apps.Domain.Extensions;

using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class SessionStoppabilityObject
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        /// <summary>
        /// Any value that does not parse reads as NOT_STOPPABLE. This has no [JsonIgnore], so it is
        /// also written out on serialization.
        /// </summary>
        public ESessionStoppability ValueEnum => Enum.TryParse(Value, out ESessionStoppability sessionStoppability)
            ? sessionStoppability
            : ESessionStoppability.NOT_STOPPABLE;

        [JsonProperty("applicableUntil")]
        public long ApplicableUntilUnix { get; set; }

        public DateTime ApplicableUntilDate => DateTimeExtensions.UnixToDateTime(ApplicableUntilUnix);
    }
}
