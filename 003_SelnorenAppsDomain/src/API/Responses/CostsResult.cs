/*
 * Holds a cost answer whose amounts are whole cents: the total, the total excluding VAT, the VAT,
 * the tourist tax and the deposit.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API.Responses
{
    public class CostsResult : ApiBaseResult
    {
        [JsonProperty("costsCents")]
        public int CostsCents { get; set; }

        [JsonProperty("costsCentsExVat")]
        public int CostsCentsExVat { get; set; }

        [JsonProperty("vatCents")]
        public int VATCents { get; set; }

        /// <summary>
        /// The only non-integer field, so a fractional rate such as 9.5 keeps its fraction.
        /// </summary>
        [JsonProperty("vatPercentage")]
        public double VATPercentage { get; set; }

        [JsonProperty("touristTaxCents")]
        public int TouristTaxCents { get; set; }

        [JsonProperty("costsCentsDeposit")]
        public int CostsCentsDeposit { get; set; }
    }
}
