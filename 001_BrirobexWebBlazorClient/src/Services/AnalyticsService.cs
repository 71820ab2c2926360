/*
 * Reports the start of a registration to the server's analytics endpoint, hands the response to
 * the error service, then returns the server's boolean content.
 */
using System.Threading.Tasks;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Client.Services
{
    public class AnalyticsService : IAnalyticsService
    {
        private readonly IHttpService _httpService;
        private readonly IErrorService _errorService;

        public AnalyticsService(IHttpService httpService, IErrorService errorService)
        {
            _httpService = httpService;
            _errorService = errorService;
        }

        public async Task<bool> TrackRegistrationStarted(TrackRegistrationDto trackDto)
        {
            var response = await _httpService.Post<bool>("analytics/track/registration-started", trackDto);
            _errorService.HandleAnyErrors(response);
            return response.Content!;
        }
    }
}
