/*
 * Wraps HttpClient for calls to the app's API. Every request gets a fresh correlation id header,
 * and most paths are prefixed with "api/". Typed calls pass through HandleResponse, which stops on
 * 403 or 429 and redirects to login when a successful response is an HTML error page. Otherwise it
 * deserializes the body with Newtonsoft.Json into a Response envelope and ensures that a failed
 * status always carries at least one error code. The raw variants skip part or all of that
 * handling.
 */
using System.Net;
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions;
using Portable.Dtos;
using Serilog;

namespace Brirobex.WebBlazor.Components.Services
{
    public class HttpService : IHttpService
    {
        private readonly HttpClient _httpClient;
        private readonly NavigationManager _navigationManager;

        public HttpService(HttpClient httpClient, NavigationManager navigationManager)
        {
            _httpClient = httpClient;
            _navigationManager = navigationManager;
        }
        
        public async Task<Response<T>> Post<T>(string requestUri, object obj)
        {
            // Callers pass paths relative to the API root. For example, "companies/5" is sent as
            // "api/companies/5", relative to the HttpClient base address.
            requestUri = $"api/{requestUri}";
            
            var content = new StringContent(JsonConvert.SerializeObject(obj), System.Text.Encoding.UTF8, "application/json");
            
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, requestUri)
            {
                Content = content
            };
            
            // A new GUID is generated per request, so retries or repeated calls are never
            // correlated with each other.
            AddCorrelationIdHeader(requestMessage.Headers);
            
            var response = await _httpClient.SendAsync(requestMessage);
            return await HandleResponse<T, Response<T>>(requestUri, response);
        }

        public async Task<HttpResponseMessage> PostRaw(string requestUri, object obj)
        {
            requestUri = $"api/{requestUri}";
            
            var content = new StringContent(JsonConvert.SerializeObject(obj), System.Text.Encoding.UTF8, "application/json");
            
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, requestUri)
            {
                Content = content
            };
            
            AddCorrelationIdHeader(requestMessage.Headers);
            
            // The message is returned unexamined, so status codes, login redirects and parsing are
            // left to the caller.
            return await _httpClient.SendAsync(requestMessage);
        }
        
        /// <summary>
        /// The login-page check can be turned off for endpoints that may legitimately return HTML.
        /// </summary>
        public async Task<Response<T>> Get<T>(string requestUri, bool checkForFailedCookie = true)
        {
            requestUri = $"api/{requestUri}";
            
            var requestMessage = new HttpRequestMessage(HttpMethod.Get, requestUri);

            AddCorrelationIdHeader(requestMessage.Headers);
            
            var response = await _httpClient.SendAsync(requestMessage);
            return await HandleResponse<T, Response<T>>(requestUri, response, checkForFailedCookie);
        }
        
        public async Task<HttpResponseMessage> GetRaw(string requestUri)
        {
            // Unlike the other methods, no "api/" prefix is added, so requestUri is used exactly
            // as given.
            var requestMessage = new HttpRequestMessage(HttpMethod.Get, requestUri);
            
            AddCorrelationIdHeader(requestMessage.Headers);
            
            return await _httpClient.SendAsync(requestMessage);
        }

        public async Task<Response<T>> GetRaw<T>(string requestUri)
        {
            var requestMessage = new HttpRequestMessage(HttpMethod.Get, requestUri);
            
            AddCorrelationIdHeader(requestMessage.Headers);
            
            var response = await _httpClient.SendAsync(requestMessage);
            
            // TContent equal to T means the body is read as a bare T and wrapped, not as an
            // envelope. The login-page check is off for these calls.
            return await HandleResponse<T, T>(requestUri, response, false);
        }
        
        public async Task<bool> Delete(string requestUri)
        {
            requestUri = $"api/{requestUri}";
            
            var requestMessage = new HttpRequestMessage(HttpMethod.Delete, requestUri);
            
            AddCorrelationIdHeader(requestMessage.Headers);
            
            var response = await _httpClient.SendAsync(requestMessage);
            // Only the status is reported, and the body is never read.
            return response.IsSuccessStatusCode;
        }
        
        public async Task<Response<T>> Delete<T>(string requestUri)
        {
            requestUri = $"api/{requestUri}";
            
            var requestMessage = new HttpRequestMessage(HttpMethod.Delete, requestUri);
            
            AddCorrelationIdHeader(requestMessage.Headers);
            
            var response = await _httpClient.SendAsync(requestMessage);
            return await HandleResponse<T, Response<T>>(requestUri, response);
        }

        public async Task<Response<T>> Put<T>(string requestUri, object obj)
        {
            requestUri = $"api/{requestUri}";
            
            var content = new StringContent(JsonConvert.SerializeObject(obj), System.Text.Encoding.UTF8, "application/json");
            
            var requestMessage = new HttpRequestMessage(HttpMethod.Put, requestUri)
            {
                Content = content
            };
            
            AddCorrelationIdHeader(requestMessage.Headers);
            
            var response = await _httpClient.SendAsync(requestMessage);
            return await HandleResponse<T, Response<T>>(requestUri, response);
        }

        private async Task<Response<TResponse>> HandleResponse<TResponse, TContent>(string requestUri, HttpResponseMessage message,
            bool checkForFailedCookie = true)
        {
            var response = new Response<TResponse>();
            
            // For 403 and 429 the body is not read at all, and the returned response holds just
            // the matching error code.
            if (!ValidateHttpResponse(message, response))
            {
                return response;
            }
            
            var content = await message.Content.ReadAsStringAsync();
            // A 2xx response containing an HTML page with that text is treated as an expired
            // session. The current page's relative URI is passed to the login URL, and the
            // returned response has no content and no error codes.
            if (checkForFailedCookie && message.IsSuccessStatusCode && content.Contains("<html>") && content.Contains("Something went wrong."))
            {
                var uri = _navigationManager.UriWithoutBase();

                _navigationManager.NavigateTo(PageUrls.Login(uri));

                return response;
            }

            response = ParseResponseJson<TResponse, TContent>(requestUri, content);
            
            // A non-success status such as 500 whose body parsed cleanly but carried no codes
            // still gets UnexpectedResponseCode. A body that failed to parse already has that
            // code, so it is not added twice.
            if (!message.IsSuccessStatusCode && !response.ErrorCodes.Any())
            {
                response.ErrorCodes.Add(ErrorCode.UnexpectedResponseCode);
            }

            return response;
        }

        /// <summary>
        /// Only 403 and 429 stop processing, and every other status goes on to parsing. Response is
        /// a reference type, so the code added here reaches the caller despite the in modifier.
        /// </summary>
        private static bool ValidateHttpResponse<T>(HttpResponseMessage httpResponse, in Response<T> response)
        {
            switch (httpResponse.StatusCode)
            {
                case HttpStatusCode.Forbidden:
                    response.ErrorCodes.Add(ErrorCode.Forbidden);
                    return false;
                case HttpStatusCode.TooManyRequests:
                    response.ErrorCodes.Add(ErrorCode.RateLimitHit);
                    return false;
            }

            return true;
        }

        private static Response<TResponse> ParseResponseJson<TResponse, TContent>(string requestUri, string content)
        {
            try
            {
                // The body is expected to be a Response envelope. If deserialization yields null,
                // an empty response is returned instead of null.
                if (typeof(TContent) == typeof(Response<TResponse>))
                    return JsonConvert.DeserializeObject<TContent>(content) as Response<TResponse> ??
                           new Response<TResponse>();

                // The body is the bare value, which is wrapped through the Response constructor.
                return new Response<TResponse>(JsonConvert.DeserializeObject<TResponse>(content));
            }
            catch (JsonException ex)
            {
                Log.Error(ex, "Request to {RequestUri} failed. Couldn't Parse Response {Content}", requestUri, content);

                var response = new Response<TResponse>();
                response.ErrorCodes.Add(ErrorCode.UnexpectedResponseCode);

                return response;
            }
        }

        private static void AddCorrelationIdHeader(HttpHeaders headers)
        {
            headers.Add("X-Correlation-Id", Guid.NewGuid().ToString());
        }
    }
}
