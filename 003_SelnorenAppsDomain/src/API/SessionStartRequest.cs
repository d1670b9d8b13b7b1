/*
 * Builds the JSON body for starting a session: source channel, object details, credit in whole
 * cents, an optional end time, a person count, a free-form answer and a comment.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class SessionStartRequest
    {
        [JsonProperty("sourceChannel")]
        public string SourceChannel { get; set; }

        [JsonProperty("objectLength")]
        public string ObjectLength { get; set; }
        
        [JsonProperty("objectName")]
        public string ObjectName { get; set; }
        
        [JsonProperty("objectId")]
        public string ObjectId { get; set; }
        
        [JsonProperty("creditCents")]
        public int CreditCents { get; set; }
        
        /// <summary>
        /// EndUnix is nullable, so leaving it unset is distinct from 0, whereas the non-nullable
        /// int properties read 0 when unset.
        /// </summary>
        [JsonProperty("endTs")]
        public long? EndUnix { get; set; }
        
        [JsonProperty("nrOfPersons")]
        public int NumberOfPeople { get; set; }
        
        [JsonProperty("freeFormQuestionValue")]
        public int FreeFormQuestionValue { get; set; }
        
        [JsonProperty("comment")]
        public string Comment { get; set; }
    }
}
