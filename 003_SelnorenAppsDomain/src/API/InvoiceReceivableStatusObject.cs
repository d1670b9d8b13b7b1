/*
 * Holds a receivable status as raw text with its translation, plus an enum view of that text.
 */
using System;
using Selnoren.Apps.Domain.Enumeration;
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class InvoiceReceivableStatusObject
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        /// <summary>
        /// Enum.TryParse is case-sensitive here, and a null, empty or unmatched Value gives UNKNOWN
        /// instead of throwing.
        /// </summary>
        public InvoiceReceivableStatus ValueEnum =>
            Enum.TryParse(Value, out InvoiceReceivableStatus value) ? value : InvoiceReceivableStatus.UNKNOWN;
        
        [JsonProperty("translation")]
        public string Translation { get; set; }
    }
}
