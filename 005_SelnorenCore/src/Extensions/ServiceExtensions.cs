using Selnoren.Apps.Domain.API;

namespace Selnoren.Core.Extensions
{
    public static class ServiceExtensions
    {
        /// <summary>
        /// The name the server gives the service.
        /// </summary>
        public static string GetServiceName(this ServiceObject service)
        {
            return service.Name;
        }

        public static string GetServiceName(this Connector connector)
        {
            return connector.ServiceName;
        }

        /// <summary>
        /// The time the session has run, e.g. "1 day 2:00:00", or "Later" when it has not started.
        /// </summary>
        public static string GetDuration(this Transaction transaction)
        {
            return transaction.DurationFormat("Day".Localize(), "Days".Localize(), "Later".Localize());
        }
    }
}
