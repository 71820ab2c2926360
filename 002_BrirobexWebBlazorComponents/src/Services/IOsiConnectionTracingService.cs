/*
 * Runs one connection trace from a request DTO and returns the trace wrapped in a Response.
 */
using Portable.Dtos;
using Portable.Dtos.Monitor;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services
{
    public interface IOsiConnectionTracingService
    {
        Task<Response<ConnectionTraceDto>> RunTrace(ConnectionTraceRequestDto dto);
    }
}
