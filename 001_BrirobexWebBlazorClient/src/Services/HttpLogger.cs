/*
 * Logs outgoing HTTP requests as they start, finish or fail, through the static Serilog logger.
 * Each entry is tagged with the request's X-Correlation-Id header value, so all entries for one
 * request share the same CorrelationId property.
 */
using Microsoft.Extensions.Http.Logging;
using Serilog;

namespace Brirobex.WebBlazor.Client.Services;

public class HttpLogger : IHttpClientLogger
{
    public object LogRequestStart(HttpRequestMessage request)
    {
        var correlationId = GetCorrelationIdHeader(request.Headers);
        Log.ForContext("CorrelationId", correlationId, false).Information(
            "Sending HTTP request {HttpMethod} to {Uri}", request.Method, request.RequestUri?.OriginalString);
        // No per-request state is kept, and the stop and failure methods ignore the null context
        // passed back from here.
        return null;
    }

    public void LogRequestStop(object context, HttpRequestMessage request, HttpResponseMessage response, TimeSpan elapsed)
    {
        var correlationId = GetCorrelationIdHeader(request.Headers);
        // The status is logged both as its number and as its enum name, for example 404 and
        // NotFound.
        Log.ForContext("CorrelationId", correlationId, false).Information(
            "Received HTTP response {HttpStatusCode} {HttpStatus} from {Uri} after {ElapsedMilliseconds}ms", 
            (int)response.StatusCode, response.StatusCode, request.RequestUri?.OriginalString, elapsed.TotalMilliseconds);
    }

    public void LogRequestFailed(object context, HttpRequestMessage request, HttpResponseMessage response, Exception exception, TimeSpan elapsed)
    {
        var correlationId = GetCorrelationIdHeader(request.Headers);
        Log.ForContext("CorrelationId", correlationId, false).Error(exception,
            "Request {HttpMethod} to {Uri} failed after {ElapsedMilliseconds}ms",
            request.Method, request.RequestUri?.OriginalString, elapsed.TotalMilliseconds);
    }
        
    private string GetCorrelationIdHeader(System.Net.Http.Headers.HttpRequestHeaders headers)
    {
        // TryGetValues leaves the out value null when the header is absent, so the method then
        // returns null. If the header has several values, only the first is used.
        headers.TryGetValues("X-Correlation-Id", out var correlationIdHeaderValues);
        return correlationIdHeaderValues?.FirstOrDefault();
    }
}
