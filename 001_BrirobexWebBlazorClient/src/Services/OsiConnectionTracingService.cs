/*
 * Sends a connection trace request to the API and returns the raw Response.
 */
using System.Threading.Tasks;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.Monitor;

namespace Brirobex.WebBlazor.Client.Services;

public class OsiConnectionTracingService : IOsiConnectionTracingService
{
    private readonly IHttpService _httpService;
   
    public OsiConnectionTracingService(IHttpService httpService)
    {
        _httpService = httpService;
    }
    
    public async Task<Response<ConnectionTraceDto>> RunTrace(ConnectionTraceRequestDto dto)
    {
        // No error service is injected, so the Response comes back untouched and the caller must
        // check it for errors.
        return await _httpService.Post<ConnectionTraceDto>("ConnectionTrace", dto);
    }
}
