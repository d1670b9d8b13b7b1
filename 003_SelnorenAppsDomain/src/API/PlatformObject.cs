/*
 * Describes platform settings from JSON: name, SMS and payment options, supported languages, a
 * terms version and, per currency, the prepaid top-up limits and SMS fee held in CurrencyLabel.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class PlatformObject
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        
        [JsonProperty("smsAllowed")]
        public bool SmsAllowed { get; set; }
        
        [JsonProperty("languages")]
        public IEnumerable<string> Languages { get; set; }
        
        [JsonProperty("directDebitAllowed")]
        public bool DirectDebitAllowed { get; set; }
        
        [JsonProperty("postpaidAllowed")]
        public bool PostPaidAllowed { get; set; }
        
        [JsonProperty("accountPrepaidAllowed")]
        public bool AccountPrepaidAllowed { get; set; }
        
        [JsonProperty("tcVersion")]
        public string TcVersion { get; set; }
        
        [JsonProperty("currenciesLabelDetails")]
        public List<CurrencyLabel> CurrenciesLabelDetails { get; set; }
    }
    
    /// <summary>
    /// Each entry covers one currency in CurrenciesLabelDetails. The minimum, incremental and
    /// maximum prepaid amounts are whole cents, so 500 means 5.00 in that currency, while SmsFee is
    /// a double.
    /// </summary>
    public class CurrencyLabel
    {
        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("minimumPrepaidAddCents")]
        public int MinimumPrepaidAddCents { get; set; }

        [JsonProperty("incrementalPrepaidAddCents")]
        public int IncrementalPrepaidAddCents { get; set; }

        [JsonProperty("maximumPrepaidAddCents")]
        public int MaximumPrepaidAddCents { get; set; }

        [JsonProperty("smsFee")]
        public double SmsFee { get; set; }
    }
}
