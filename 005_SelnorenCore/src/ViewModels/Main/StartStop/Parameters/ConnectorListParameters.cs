/*
 * Carries what a connector list screen receives on navigation: the location id, service type and
 * name, and the location itself.
 */
using Selnoren.Apps.Domain.API;

namespace Selnoren.Core.ViewModels.Main.StartStop.Parameters
{
    public class ConnectorListParameters
    {
        public string LocationId { get; set; }
        
        public EServiceType ServiceType { get; set; }
        
        public string ServiceName { get; set; }
        
        public SplitLocation Location { get; set; }
    }
}
