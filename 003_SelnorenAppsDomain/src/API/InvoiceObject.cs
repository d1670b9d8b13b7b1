/*
 * Maps one invoice from JSON: amounts and currency kept as strings, a Unix date, direct-debit and
 * payable flags, the number, the subscription name and a nested receivable status. DateTime is not
 * read from JSON; it is converted from UnixDate by DateTimeExtensions each time it is read.
 */
using System;
using Selnoren.Apps.Domain.Extensions;
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class InvoiceObject
    {
        [JsonProperty("costs")]
        public string Costs { get; set; }
        
        [JsonProperty("amountOutstanding")]
        public string AmountOutstanding { get; set; }
        
        [JsonProperty("currency")]
        public string Currency { get; set; }
        
        [JsonProperty("date")]
        public long UnixDate { get; set; }

        [JsonProperty("directDebit")]
        public bool DirectDebit { get; set; }
        
        [JsonProperty("receivableStatus")]
        public InvoiceReceivableStatusObject ReceivableStatus { get; set; }

        public DateTime DateTime => DateTimeExtensions.UnixToDateTime(UnixDate);

        [JsonProperty("number")]
        public string Number { get; set; }

        [JsonProperty("subscriptionName")]
        public string SubscriptionName { get; set; }

        [JsonProperty("payable")]
        public bool Payable { get; set; }
    }
}
