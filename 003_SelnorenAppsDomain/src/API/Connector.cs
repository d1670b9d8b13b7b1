using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Selnoren.Apps.Domain.Extensions;

using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    /// <summary>
    /// One connector of a location with its state, pricing, running reservation and the fields a
    /// session on it needs.
    /// </summary>
    public class Connector
    {
        [JsonProperty("externalId")]
        public string ExternalId { get; set; }

        [JsonProperty("optionalName")]
        public string OptionalName { get; set; }

        [JsonProperty("location")]
        public string Location { get; set; }

        [JsonProperty("serviceName")]
        public string ServiceName { get; set; }

        [JsonProperty("serviceType")]
        [Description("Original EServiceType from API")]
        public string ServiceType { get; set; }

        /// <summary>
        /// Unknown or null types map to OTHER.
        /// </summary>
        [JsonIgnore]
        public EServiceType ServiceTypeEnum => Enum.TryParse(ServiceType, out EServiceType serviceType) ? serviceType : EServiceType.OTHER;

        [JsonProperty("state")]
        public string State { get; set; }

        /// <summary>
        /// Unknown or null states read as FAULTED.
        /// </summary>
        [JsonIgnore]
        public EConnectorState StateEnum => Enum.TryParse(State, out EConnectorState state) ? state : EConnectorState.FAULTED;

        [JsonProperty("stateDescription")]
        public string StateDescription { get; set; }

        [JsonProperty("runTimeText")]
        public string RunTimeText { get; set; }

        [JsonProperty("reservedState")]
        public string ReservedState { get; set; }

        /// <summary>
        /// Unparseable or missing values count as NOT_RESERVABLE.
        /// </summary>
        [JsonIgnore]
        public EReserved EReservedStateEnum => Enum.TryParse(ReservedState, out EReserved reserved) ? reserved : EReserved.NOT_RESERVABLE;

        [JsonProperty("blockTimeSeconds")]
        public int BlockTimeSeconds { get; set; }

        [JsonProperty("checkoutTimeSeconds")]
        public double CheckoutTimeSeconds { get; set; }

        [JsonProperty("timeOfArrivalSeconds")]
        public double TimeOfArrivalSeconds { get; set; }

        [JsonProperty("lastSessionStartDateTime")]
        public long? LastSessionStartUnix { get; set; }

        /// <summary>
        /// Null when the connector has had no session.
        /// </summary>
        [JsonIgnore]
        public DateTime? LastSessionStartDateTime => LastSessionStartUnix?.UnixToDateTime();

        [JsonProperty("startWithPredeterminedUsage")]
        public bool StartWithPredeterminedUsage { get; set; }

        [JsonProperty("reservation")]
        public ConnectorReservationObject Reservation { get; set; }

        [JsonProperty("pricing")]
        public IEnumerable<Tariff> Pricing { get; set; }

        [JsonProperty("freeFormQuestionInt")]
        public IEnumerable<QuestionComponent> FreeFormQuestionInt { get; set; }

        [JsonProperty("requiredFields")]
        public List<string> RequiredFields { get; set; }

        /// <summary>
        /// Null when RequiredFields is null. Names that do not parse are dropped, as in
        /// ServiceTypesObject.GetRequiredFieldsEnum.
        /// </summary>
        [JsonIgnore]
        public List<EParameterName> RequiredFieldsEnum => RequiredFields?.ConvertAll(x => Enum.TryParse(x, out EParameterName parameterName) ? parameterName : EParameterName.UNSUPPORTED).Where(x => x != EParameterName.UNSUPPORTED).ToList();
    }
}
