/*
 * Sends analytics events to Firebase Analytics, fetching the instance for the current activity on
 * each call. The shorter LogEvent overloads all end in the dictionary overload, which normalises
 * the event id and copies every pair into a Bundle as string values.
 */
using Android.OS;
using Firebase.Analytics;
using Selnoren.Core.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Essentials;

namespace Selnoren.Droid.Shared.Services
{
    public class AnalyticsService : IAnalyticsService
    {
        public void SetEnabled(bool value)
        {
            // Applies to the Firebase instance as a whole, so it affects every later LogEvent
            // call.
            FirebaseAnalytics.GetInstance(Platform.CurrentActivity).SetAnalyticsCollectionEnabled(value);
        }

        public void LogEvent(string eventId)
        {
            LogEvent(eventId, null);
        }

        public void LogEvent(string eventId, string paramName, string value)
        {
            // A null paramName makes the dictionary initializer throw.
            LogEvent(eventId, new Dictionary<string, string>()
                {
                    { paramName, value }
                });
        }

        /// <summary>
        /// A null or whitespace event id becomes "unknown". A null parameters dictionary logs
        /// the event without parameters.
        /// </summary>
        public void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            eventId = FixEventId(eventId);

            if (parameters == null)
            {
                FirebaseAnalytics.GetInstance(Platform.CurrentActivity).LogEvent(eventId, null);
                return;
            }

            var bundle = new Bundle();
            foreach (var parameter in parameters)
            {
                bundle.PutString(parameter.Key, parameter.Value);
            }

            FirebaseAnalytics.GetInstance(Platform.CurrentActivity).LogEvent(eventId, bundle);
        }

        private string FixEventId(string eventId)
        {
            if (string.IsNullOrWhiteSpace(eventId))
                return "unknown";

            // Each run of characters other than letters, digits and underscore becomes one
            // underscore, and the id is then cut to at most 40 characters: 'Add item!' becomes
            // 'Add_item_'.
            eventId = Regex.Replace(eventId, "[^a-zA-Z0-9_]+", "_", RegexOptions.Compiled);
            return eventId[..Math.Min(40, eventId.Length)];
        }
    }
}
