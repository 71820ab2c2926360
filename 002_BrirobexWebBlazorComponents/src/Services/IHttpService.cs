/*
 * HTTP helpers: typed calls return a Response<T> wrapper, and raw calls return the
 * HttpResponseMessage.
 */
using Portable.Dtos;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services;

public interface IHttpService
{
    Task<Response<T>> Post<T>(string requestUri, object obj);
    /// <summary>
    /// checkForFailedCookie defaults to true.
    /// </summary>
    Task<Response<T>> Get<T>(string requestUri, bool checkForFailedCookie = true);
    Task<HttpResponseMessage> GetRaw(string requestUri);
    Task<HttpResponseMessage> PostRaw(string requestUri, object obj);
    Task<Response<T>> GetRaw<T>(string requestUri);
    /// <summary>
    /// Delete has a bool form and a typed Response&lt;T&gt; form.
    /// </summary>
    Task<bool> Delete(string requestUri);
    Task<Response<T>> Delete<T>(string requestUri);
    Task<Response<T>> Put<T>(string requestUri, object obj);
}
