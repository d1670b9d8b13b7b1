/*
 * Declares asynchronous connector operations: reading one connector or a location's connectors by
 * service type, pricing, reserving, and starting or stopping sessions, with sessions wrapped in
 * ApiDataResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API.Requests;
using Selnoren.Apps.Domain.API.Responses;

namespace Selnoren.Apps.Domain.API.Repositories
{
    public interface IConnectorRepository
    {
        Task<ApiDataResult<Connector>> GetConnectorAsync(string connectorId);
        Task<ApiDataResult<Session>> StopSessionAsync(SessionStopRequest request);
        Task<ApiBaseResult> ReserveConnectorAsync(SessionReserveRequest request);
        Task<ApiDataResult<List<Connector>>> GetLocationConnectorsV2Async(string locationId, LocationConnectorsRequest request);
        /// <summary>
        /// Returns CostsResult, whose amounts sit on the result itself rather than in a data
        /// payload.
        /// </summary>
        Task<CostsResult> RequestCostsAsync(CostRequest request, string connectorId);
        Task<ApiDataResult<Session>> StartSessionAsync(string connectorId, SessionStartRequest request);
        Task<ApiDataResult<FirstUnavailableDayResponse>> GetFirstUnavailableEndDayAsync(string connectorId);
        /// <summary>
        /// Keyed by session id, unlike StartSessionAsync, which takes a connector id.
        /// </summary>
        Task<ApiDataResult<Session>> StartBlockedSessionAsync(string sessionId, SessionStartRequest request);
    }
}
