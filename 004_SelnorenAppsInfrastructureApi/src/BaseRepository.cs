/*
 * Provides the HTTP plumbing shared by the repositories: every helper builds a new HttpClient
 * through GetHttpClientAsync, which sets the base URL and the token, language and platform
 * headers, then sends one request on a path relative to that base. The JSON helpers pass the reply
 * to ConvertResponseAsync, which accepts only status 200 and raises ApiException when the body
 * carries a non-zero ErrorCode. The byte helpers return null on a non-success status instead of
 * throwing, and GetJsonFromUrlAsync turns every failure into null.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API.Responses;
using Selnoren.Apps.Domain.Exceptions;
using Selnoren.Apps.Domain.Services;
using Newtonsoft.Json;

namespace Selnoren.Apps.Infrastructure.Api
{
    public abstract class BaseRepository
    {
        /// <summary>
        /// Supplies BaseUrl, StatusUrl, Platform and the user token, which is read again each time
        /// a client is created.
        /// </summary>
        private readonly IApiSettings _apiSettings;
        private readonly ILocalStorageService _localStorageService;

        protected BaseRepository(IApiSettings apiSettings, ILocalStorageService localStorageService)
        {
            _apiSettings = apiSettings;
            _localStorageService = localStorageService;
        }

        protected async Task<TResponse> GetAsync<TResponse>(string path) where TResponse : IApiBaseResult
        {
            using var client = await GetHttpClientAsync();
            using var result = await client.SendAsync(new HttpRequestMessage(HttpMethod.Get, path));
            return await ConvertResponseAsync<TResponse>(result);
        }

        /// <summary>
        /// Behaves the same as GetByteArrayAsync: any 2xx status yields the body bytes and any
        /// other status yields null rather than an exception.
        /// </summary>
        protected async Task<byte[]> GetBlobAsync(string path)
        {
            using var client = await GetHttpClientAsync();
            using var result = await client.SendAsync(new HttpRequestMessage(HttpMethod.Get, path));

            if (result.IsSuccessStatusCode)
            {
                return await result.Content.ReadAsByteArrayAsync();
            }

            return null;
        }

        protected async Task<byte[]> GetByteArrayAsync(string path)
        {
            using var client = await GetHttpClientAsync();
            using var result = await client.SendAsync(new HttpRequestMessage(HttpMethod.Get, path));

            if (result.IsSuccessStatusCode)
            {
                return await result.Content.ReadAsByteArrayAsync();
            }

            return null;
        }

        protected async Task<TResponse> PostAsync<TResponse>(string path,
            Dictionary<string, string> headers = null,
            bool ignoreNull = false) where TResponse : IApiBaseResult
        {
            using var client = await GetHttpClientAsync(headers);
            var hc = new HttpRequestMessage(HttpMethod.Post, path);
            using var result = await client.SendAsync(hc);
            return await ConvertResponseAsync<TResponse>(result);
        }

        protected async Task<TResponse> PostAsync<TResponse, TRequest>(string path, TRequest body,
            Dictionary<string, string> headers = null, bool ignoreNull = false)
                where TResponse : IApiBaseResult
        {
            // The JSON is indented. With ignoreNull, properties whose value is null are left out;
            // otherwise default settings apply and nulls are written.
            var json = JsonConvert.SerializeObject(body,
                Formatting.Indented,
                ignoreNull ? new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore } : null);

            using var client = await GetHttpClientAsync(headers);
            var hc = new HttpRequestMessage(HttpMethod.Post, path)
            {
                Content = new StringContent(json)
            };
            // StringContent defaults to text/plain, so the content type is replaced with
            // application/json.
            hc.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            using var result = await client.SendAsync(hc);
            return await ConvertResponseAsync<TResponse>(result);
        }

        protected async Task<TResponse> PutAsync<TResponse, TRequest>(string path, TRequest body) where TResponse : IApiBaseResult
        {
            // Unlike PostAsync, PUT bodies use compact default serialization with nulls included,
            // and no extra headers can be passed.
            var content = JsonConvert.SerializeObject(body);

            using var client = await GetHttpClientAsync();
            var hc = new HttpRequestMessage(HttpMethod.Put, path)
            {
                Content = new StringContent(content)
            };
            hc.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            using var result = await client.SendAsync(hc);
            return await ConvertResponseAsync<TResponse>(result);
        }

        protected async Task<TResponse> PutAsync<TResponse>(string path) where TResponse : IApiBaseResult
        {
            using var client = await GetHttpClientAsync();
            var hc = new HttpRequestMessage(HttpMethod.Put, path);
            using var result = await client.SendAsync(hc);
            return await ConvertResponseAsync<TResponse>(result);
        }

        protected async Task<TResponse> DeleteAsync<TResponse>(string path) where TResponse : IApiBaseResult
        {
            using var client = await GetHttpClientAsync();
            var hc = new HttpRequestMessage(HttpMethod.Delete, path);
            using var result = await client.SendAsync(hc);
            return await ConvertResponseAsync<TResponse>(result);
        }

        private async Task<TResponse> ConvertResponseAsync<TResponse>(HttpResponseMessage result)
                    where TResponse : IApiBaseResult
        {
            // Only exactly 200 counts as success; 201, 204 and every other status raise
            // HttpException with the status code and reason phrase.
            if (result.StatusCode == HttpStatusCode.OK)
            {
                var response = JsonConvert.DeserializeObject<TResponse>(await result.Content.ReadAsStringAsync());
                // A 200 reply can still report failure: ErrorCode 0 means success, and any other
                // value is raised as ApiException carrying the body's detail message, code and
                // description.
                if (response.ErrorCode != 0)
                {
                    throw new ApiException(response.ErrorDetailMessage, response.ErrorCode, response.ErrorDescription);
                }

                return response;
            }

            throw new HttpException(result.StatusCode, result.ReasonPhrase);
        }

        private async Task<HttpClient> GetHttpClientAsync(Dictionary<string, string> headers = null)
        {
            // A new client and handler are built per call, so headers set here never carry over
            // between requests; disposing the client falls to the calling helper.
            HttpClient httpClient = new HttpClient(new HttpClientHandler());

            // Request paths resolve against this by standard URI rules. For a BaseUrl whose path
            // is /app/, the path /api-rest/account resolves to /api-rest/account at the host root,
            // while api-rest/graphic/7 resolves to /app/api-rest/graphic/7.
            httpClient.BaseAddress = new Uri(_apiSettings.BaseUrl);
            var token = await _apiSettings.GetUserToken();
            // When the stored token is null or empty, no token header is sent at all.
            if (!string.IsNullOrEmpty(token))
            {
                httpClient.DefaultRequestHeaders.Add("token", token);
            }

            httpClient.DefaultRequestHeaders.Add("language", _localStorageService.Get<string>(Domain.Enumeration.Keys.SelectedLanguageCultureInfoName));
            httpClient.DefaultRequestHeaders.Add("platform", _apiSettings.Platform);
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    // Removing first lets a caller-supplied header replace token, language or
                    // platform instead of adding a second value under the same name.
                    if (httpClient.DefaultRequestHeaders.Contains(header.Key))
                        httpClient.DefaultRequestHeaders.Remove((header.Key));

                    httpClient.DefaultRequestHeaders.Add(header.Key, header.Value);
                }
            }

            return httpClient;
        }
        public async Task<MaintenanceResponse> GetJsonFromUrlAsync()
        {
            try
            {
                var client = await GetHttpClientAsync();
                // BaseAddress is switched to the status URL before any request is sent, because
                // HttpClient rejects the change afterwards. The token, language and platform
                // headers still go out with the request.
                client.BaseAddress = new Uri(_apiSettings.StatusUrl);
                var request = await client.GetAsync("");

                request.EnsureSuccessStatusCode();
                var response = await request.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<MaintenanceResponse>(response);
            }
            catch
            {
                // Network errors, a non-success status from EnsureSuccessStatusCode and unparsable
                // JSON all end here, so null means the status could not be read.
                return null;
            }
        }
    }
}
