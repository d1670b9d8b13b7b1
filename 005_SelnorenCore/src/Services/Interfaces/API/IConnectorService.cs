/*
 * Declares connector operations: loading a connector by id or from a Transaction, building
 * SessionQuestion lists, reserving, costing, and starting or stopping sessions. The two
 * Get...SessionQuestions methods return their lists synchronously, and lists of that type are what
 * the start methods and RequestCostsAsync take.
 */
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.API.Responses;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selnoren.Core.Services.Interfaces.API
{
    public interface IConnectorService
    {
        Task<Connector> GetConnectorAsync(string connectorId);
        Task<Connector> GetConnectorAsync(Transaction transaction);
        List<SessionQuestion> GetReservationSessionQuestions(SplitLocation location, EServiceType serviceType, Subscription subscription);
        List<SessionQuestion> GetConnectorSessionQuestions(Connector connector, Subscription subscription, ConnectorReservationObject connectorReservation);
        /// <summary>
        /// parameters and endUnix both default to null, so a session can be started with only a
        /// connector.
        /// </summary>
        Task<Session> StartSessionAsync(Connector connector, List<SessionQuestion> parameters = null, long? endUnix = null);
        Task<Session> StopSessionAsync(string connectorId, string creditCents = null);
        Task ReserveConnectorAsync(Connector connector);
        Task<List<Connector>> GetLocationConnectorsV2Async(string locationId, EServiceType serviceType);
        /// <summary>
        /// Start and end are long Unix values, the same form as the endUnix of the start methods.
        /// </summary>
        Task<CostsResult> RequestCostsAsync(List<SessionQuestion> questions, long startUnix, long endUnix, string connectorId, ERequestCostsType requestCostsType);
        Task<FirstUnavailableDayResponse> GetFirstUnavailableEndDayAsync(string connectorId);
        Task<Session> StartBlockedSessionAsync(Transaction transaction, List<SessionQuestion> parameters = null, long? endUnix = null);
    }
}
