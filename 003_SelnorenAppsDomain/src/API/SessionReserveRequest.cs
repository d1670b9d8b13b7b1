/*
 * Builds the JSON body for reserving a connector, with payment type, source channel and object
 * details. Every property is a string, including ObjectLength and NrOfPersons, so these go out as
 * JSON strings, while SessionStartRequest sends the person count as an int.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class SessionReserveRequest
    {
        [JsonProperty("connectorId")]
        public string ConnectorId { get; set; }

        [JsonProperty("paymentType")] 
        public string PaymentType { get; set; }

        [JsonProperty("sourceChannel")]
        public string SourceChannel { get; set; }
        
        [JsonProperty("objectLength")]
        public string ObjectLength { get; set; }
        
        [JsonProperty("objectName")]
        public string ObjectName { get; set; }
        
        [JsonProperty("objectId")]
        public string ObjectId { get; set; }
        
        [JsonProperty("nrOfPersons")]
        public string NrOfPersons { get; set; }
    }
}
