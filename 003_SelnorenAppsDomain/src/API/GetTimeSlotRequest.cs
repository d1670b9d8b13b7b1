/*
 * Groups the inputs for a time-slot lookup: location id, service type and date, with ForDateUnix
 * recomputed from ForDate through ToUnix on every read.
 */
using System;
using Selnoren.Apps.Domain.Extensions;

namespace Selnoren.Apps.Domain.API
{
    public class GetTimeSlotRequest
    {
        public string LocationId { get; set; }
        
        public EServiceType ServiceType { get; set; }
        
        public DateTime ForDate { get; set; }
        
        public long ForDateUnix => ForDate.ToUnix();
    }
}
