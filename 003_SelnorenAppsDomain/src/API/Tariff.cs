/*
 * Holds, for each service type, the list of price components. ComponentPriceObject is also used by
 * ReservationObject.PricingInformation. Both classes keep API strings and map them to enums when
 * read.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class Tariff
    {
        [JsonProperty("serviceType")]
        public string ServiceType { get; set; }

        [JsonIgnore]
        public EServiceType ServiceTypeEnum => System.Enum.TryParse(ServiceType, out EServiceType serviceType) ? serviceType : EServiceType.OTHER;

        [JsonProperty("componentPriceObjects")]
        public IEnumerable<ComponentPriceObject> ComponentPriceObjects { get; set; }
    }

    public class ComponentPriceObject
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonIgnore]
        public ETariffType TypeEnum => System.Enum.TryParse(Type, out ETariffType type) ? type : ETariffType.UNKNOWN;

        [JsonProperty("priceString")]
        public string PriceString { get; set; }

        [JsonProperty("fullPriceString")]
        public string FullPriceString { get; set; }

        /// <summary>
        /// The cost is held as whole cents, the same unit as ReservationObject.TotalCostsCents.
        /// </summary>
        [JsonProperty("costCents")]
        public int CostCents { get; set; }
    }
}
