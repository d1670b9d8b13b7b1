/*
 * Wraps the first unavailable day as a Unix number read from JSON; FirstUnavailableDay converts it
 * to a DateTime through DateTimeExtensions on every read.
 */
using System;
using Selnoren.Apps.Domain.Extensions;
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class FirstUnavailableDayResponse
    {
        [JsonProperty("firstUnavailableDay")]
        public long FirstUnavailableDayUnix { get; set; }
        
        public DateTime FirstUnavailableDay => DateTimeExtensions.UnixToDateTime(FirstUnavailableDayUnix);
    }
}
