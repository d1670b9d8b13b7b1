/*
 * Carries the location and the connector handed to a connector detail screen on navigation.
 */
using Selnoren.Apps.Domain.API;

namespace Selnoren.Core.ViewModels.Main.StartStop.Parameters
{
    public class ConnectorDetailParameters
    {
        public SplitLocation Location { get; set; }
        
        public Connector Connector { get; set; }
    }
}
