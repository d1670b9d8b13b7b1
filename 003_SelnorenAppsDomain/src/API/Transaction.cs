/*
 * Maps one charging or service session and works out the values shown for it. Raw Unix times
 * become DateTime values, and from these the code gets the time left before expiry, whether the
 * session has ended, how long it has run and a colour status. Several checks treat the year 1970
 * or DateTime.MinValue as "no date set". ExpiresIn and Duration read DateTime.Now each time, so
 * values taken a moment apart can differ.
 */
using System;
using System.Collections.Generic;

using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Apps.Domain.Extensions;

using Newtonsoft.Json;

using Plugin.Multilingual;

namespace Selnoren.Apps.Domain.API
{
    public class Transaction
    {
        [JsonProperty("sessionId")]
        public string SessionId { get; set; }

        [JsonProperty("connectorId")]
        public string ConnectorId { get; set; }

        [JsonProperty("startDateTime")]
        public long UnixStartDate { get; set; }
        public DateTime StartDate => UnixStartDate.UnixToDateTime();

        [JsonProperty("endDateTime")]
        public long UnixEndDate { get; set; }
        public DateTime EndDate => UnixEndDate.UnixToDateTime();

        [JsonProperty("expirationDateTime")]
        public long UnixExpirationDate { get; set; }
        /// <summary>
        /// An expiration of 0 means there is none and gives null. Any other value is converted.
        /// </summary>
        public DateTime? ExpirationDueDate => UnixExpirationDate == 0 ? (DateTime?)null : UnixExpirationDate.UnixToDateTime();
        public string ExpirationDueFormat()
        {
            if (ExpirationDueDate == null) return null;
            // The formatter's out value is thrown away, and only the returned string is used.
            return ExpirationDueDate.Value.FormatDateTime(out var _);
        }

        [JsonProperty("locationName")]
        public string LocationName { get; set; }

        [JsonProperty("locationId")]
        public string LocationId { get; set; }

        [JsonProperty("usage")]
        public string Usage { get; set; }

        [JsonProperty("unit")]
        public string Unit { get; set; }

        [JsonProperty("stateTranslation")]
        public SessionStateObject StateTranslation { get; set; }

        [JsonProperty("service")]
        public ServiceObject ServiceObject { get; set; }
        
        [JsonProperty("totalcost")]
        public string TotalCost { get; set; }

        [JsonProperty("lastMessageRetrievedTs")]
        public long? LastMessageRetrievedTsUnix { get; set; }

        [JsonProperty("typeTranslation")]
        public SessionTypeObject TypeTranslation { get; set; }

        [JsonProperty("connectorOptionalName")]
        public string ConnectorOptionalName { get; set; }

        [JsonProperty("pinCodes")]
        public List<string> PinCodes { get; set; }

        [JsonProperty("stoppability")]
        public SessionStoppabilityObject Stoppability { get; set; }
        
        /// <summary>
        /// This is null when there is no expiration or when it converts to a date in 1970.
        /// Otherwise it is the due time minus now, and it turns negative once the time has passed.
        /// </summary>
        public TimeSpan? ExpiresIn => ExpirationDueDate == null || ExpirationDueDate.Value.Year == 1970 ? null : (TimeSpan?) (ExpirationDueDate.Value - DateTime.Now);

        public string ExpiresInFormat()
        {
            if(ExpiresIn.HasValue == false) return string.Empty;
            // Whole days are folded into the hours (1 day 3 h reads as 27:00:00), and negative
            // spans are prefixed with a minus sign.
            var remaining = ExpiresIn.Value;
            var sign = remaining < TimeSpan.Zero ? "-" : string.Empty;
            remaining = remaining.Duration();
            // For example, 1 day 3 h 5 min 9 s gives "27:05:09", and 90 minutes overdue gives
            // "-1:30:00". The cast drops any fraction of an hour, since minutes and seconds come
            // from the format.
            return sign + (long)remaining.TotalHours + remaining.ToString(@"\:mm\:ss");
        }

        /// <summary>
        /// The session counts as paid once an end date is set, meaning one that is neither
        /// DateTime.MinValue nor in 1970.
        /// </summary>
        public bool IsPaid 
        {
            get
            {
                var transactionEnd = this.EndDate;
                if (transactionEnd == DateTime.MinValue) return false;
                if (transactionEnd.Year == 1970) return false;
                return true;
            }
        }
        /// <summary>
        /// This is the time since the start, read again on every access, so it shifts between calls
        /// within one method.
        /// </summary>
        public TimeSpan Duration => DateTime.Now - StartDate;

        public string DurationFormat(string dayTranslation, string daysTranslation, string laterTranslation)
        {
            // A start date in or before 1970 counts as not yet started, and the caller's "later"
            // text is shown.
            if (StartDate.Year <= 1970) return laterTranslation;

            if(Duration.Days > 0)
            {
                // The day count comes first, then hours within the day. For example, 1 day 2 h 3
                // min 4 s gives "1 <day> 2:03:04", and 3 days gives the plural text.
                if (Duration.Days == 1) return $"{Duration.Days} {dayTranslation} {Duration:h\\:mm\\:ss}";
                return $"{Duration.Days} {daysTranslation} {Duration:h\\:mm\\:ss}";
            }

            // Runs of less than a day show only h:mm:ss, such as "0:45:10".
            return Duration.ToString(@"h\:mm\:ss");
        }

        /// <summary>
        /// The checks run in a fixed order: a service type other than OTHER gives Green, then a
        /// paid session gives Gray, then less than two hours left gives Red, and anything else
        /// gives Green. ServiceObject must be set, because it is read first.
        /// </summary>
        public InternalTransactionStatus InternalTransactionStatus
        {
            get
            {
                // Services not of type "other" do not matter in our calculations here!
                if (ServiceObject.ServiceTypeEnum != EServiceType.OTHER) return InternalTransactionStatus.Green;

                if (IsPaid) return InternalTransactionStatus.Gray;

                if(ExpiresIn.HasValue)
                {
                    // A negative span, meaning already expired, is also below two hours, so
                    // overdue sessions show Red. For example, 1:30 left or 10 minutes overdue both
                    // give Red.
                    if (ExpiresIn.Value < new TimeSpan(2, 0, 0)) return InternalTransactionStatus.Red;
                }
                else
                {
                    // Meaning that there is no due date -> should not really happen
                    return InternalTransactionStatus.Green;
                }

                return InternalTransactionStatus.Green;
            }
        }
    }
}
