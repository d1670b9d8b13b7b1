/*
 * Maps one prepaid balance change from JSON and turns its cent amounts into display strings. Each
 * value is divided by 100, formatted with two decimals under the invariant culture so the
 * separator is always a dot, and prefixed with Currency and a space.
 */
using System;
using System.Globalization;
using Selnoren.Apps.Domain.Extensions;
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class PrepaidMutation
    {
        [JsonProperty("balanceCentsAfter")]
        public int BalanceCentsAfter { get; set; }
        
        [JsonProperty("balanceCentsBefore")]
        public int BalanceCentsBefore { get; set; }

        [JsonProperty("mutationCents")]
        public int MutationCents { get; set; }
        
        [JsonProperty("mutationDescription")]
        public string MutationDescription { get; set; }
        
        [JsonProperty("mutationTimestamp")]
        public long MutationTimestamp { get; set; }
        
        [JsonProperty("serviceType")]
        public string ServiceType { get; set; }

        [JsonProperty("currency")] 
        public string Currency { get; set; }

        public DateTime MutationDateTime => DateTimeExtensions.UnixToDateTime(MutationTimestamp);

        public string MutationValue
        {
            get
            {
                // Zero is handled first so it shows without a sign; otherwise it would fall into
                // the positive branch and read "+0.00".
                if(MutationCents == 0)
                    return Currency + " 0.00";

                // Negative values get their minus sign from the format, and positive ones get an
                // explicit plus: -250 gives "EUR -2.50" and 1234 gives "EUR +12.34".
                return MutationCents < 0 
                    ? Currency + " " + string.Format(CultureInfo.InvariantCulture, "{0:0.00}", MutationCents / 100d) 
                    : Currency + " +" + string.Format(CultureInfo.InvariantCulture, "{0:0.00}", MutationCents / 100d);
            }
        }

        public string BalanceBeforeValue
        {
            get
            {
                // For balances the zero case yields the same text as the general path, for example
                // "EUR 0.00", and a balance of -50 shows as "EUR -0.50".
                if(BalanceCentsBefore == 0)
                    return Currency + " 0.00";
                
                return Currency + " " + string.Format(CultureInfo.InvariantCulture, "{0:0.00}", BalanceCentsBefore / 100d);
            }
        }
        
        public string BalanceAfterValue
        {
            get
            {
                if(BalanceCentsAfter == 0)
                    return Currency + " 0.00";
                
                return Currency + " " + string.Format(CultureInfo.InvariantCulture, "{0:0.00}", BalanceCentsAfter / 100d);
            }
        }
    }
}
