/*
 * Maps what a location offers for one service type. It gives the reservability, the slot length,
 * the free-form questions and the names of required fields. The string fields are turned into
 * enums when read, with fixed fallbacks, and GetRequiredFieldsEnum turns the list of field names
 * into known EParameterName values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class ServiceTypesObject
    {
        [JsonProperty("serviceType")]
        [Description("Original EServiceType from API")]
        public string ServiceType { get; set; }

        [JsonIgnore]
        public EServiceType ServiceTypeEnum => Enum.TryParse(ServiceType, out EServiceType serviceType) ? serviceType : EServiceType.OTHER;

        [JsonProperty("reservedType")]
        public string ReservedType { get; set; }

        [JsonIgnore]
        public EReserved ReservedTypeEnum => Enum.TryParse(ReservedType, out EReserved reservedType) ? reservedType : EReserved.NOT_RESERVABLE;

        [JsonProperty("reservationTimeSlotLength")]
        public int ReservationTimeSlotLength { get; set; }

        [JsonProperty("freeFormQuestionInt")]
        public IEnumerable<QuestionComponent> FreeFormQuestionInt { get; set; }

        [JsonProperty("requiredFields")]
        public List<string> RequiredFields { get; set; }

        /// <summary>
        /// Returns a new list, so changing it leaves RequiredFields as it was. RequiredFields must
        /// not be null, because ConvertAll is called on it directly.
        /// </summary>
        public List<EParameterName> GetRequiredFieldsEnum()
        {
            // Each name that does not parse maps to UNSUPPORTED, so the conversion itself never
            // fails.
            var converter = new Converter<string,EParameterName>(x => Enum.TryParse(x, out EParameterName parameterName) ? parameterName : EParameterName.UNSUPPORTED);
            // For example, ["EMAIL", "foo"] gives [EMAIL] if EMAIL is a member, because "foo"
            // becomes UNSUPPORTED and is filtered out.
            return RequiredFields.ConvertAll(converter).Where(x => x != EParameterName.UNSUPPORTED).ToList();
        }
    }
}
