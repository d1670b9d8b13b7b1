/*
 * Wraps connector and session calls: fetching a connector, starting, stopping and reserving
 * sessions, listing a location's connectors, requesting costs and the first unavailable end day.
 * Each method awaits one BaseRepository helper, so a non-200 status or a non-zero ErrorCode
 * surfaces as an exception from the awaited call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.API.Repositories;
using Selnoren.Apps.Domain.API.Requests;
using Selnoren.Apps.Domain.API.Responses;
using Selnoren.Apps.Domain.Services;

namespace Selnoren.Apps.Infrastructure.Api
{
    public class ConnectorRepository: BaseRepository, IConnectorRepository
    {
        public ConnectorRepository(IApiSettings settings, ILocalStorageService localStorageService) : base(settings, localStorageService)
        {
        }

        public async Task<ApiDataResult<Connector>> GetConnectorAsync(string connectorId)
        {
            return await GetAsync<ApiDataResult<Connector>>($"/api-rest/connector/{connectorId}");
        }

        public async Task<ApiDataResult<Session>> StopSessionAsync(SessionStopRequest request)
        {
            // The connector id for the path comes from request.Connector rather than a separate
            // argument, and the same request is also posted as the body.
            return await PostAsync<ApiDataResult<Session>, SessionStopRequest>($"/api-rest/connector/{request.Connector}/stop", request);
        }

        public async Task<ApiDataResult<Session>> StartBlockedSessionAsync(string sessionId, SessionStartRequest request)
        {
            // Addressed by session id under /session, unlike StartSessionAsync, which is addressed
            // by connector id.
            return await PostAsync<ApiDataResult<Session>, SessionStartRequest>($"/api-rest/session/{sessionId}/startblocked", request);
        }


        public async Task<ApiDataResult<Session>> StartSessionAsync(string connectorId, SessionStartRequest request)
        {
            return await PostAsync<ApiDataResult<Session>, SessionStartRequest>($"/api-rest/connector/{connectorId}/start", request);
        }

        public async Task<ApiBaseResult> ReserveConnectorAsync(SessionReserveRequest request)
        {
            // The reply is parsed as ApiDataResult<Session> but handed back typed as
            // ApiBaseResult, so callers see it only through the base members.
            return await PutAsync<ApiDataResult<Session>, SessionReserveRequest>($"/api-rest/connector/reserve", request);
        }

        public async Task<ApiDataResult<List<Connector>>> GetLocationConnectorsV2Async(string locationId, LocationConnectorsRequest request)
        {
            return await PostAsync<ApiDataResult<List<Connector>>, LocationConnectorsRequest>($"/api-rest/location/{locationId}/connectorsv2", request);
        }

        public async Task<CostsResult> RequestCostsAsync(CostRequest request, string connectorId)
        {
            // CostsResult is deserialized directly rather than wrapped in ApiDataResult, yet it
            // still passes through the ErrorCode check.
            return await PostAsync<CostsResult, CostRequest>($"/api-rest/connector/{connectorId}/costs", request);
        }

        public async Task<ApiDataResult<FirstUnavailableDayResponse>> GetFirstUnavailableEndDayAsync(string connectorId)
        {
            return await GetAsync<ApiDataResult<FirstUnavailableDayResponse>>($"/api-rest/connector/{connectorId}/endday");
        }
    }
}
