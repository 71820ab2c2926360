/*
 * Wraps the report endpoints over HTTP. Each method sends one GET or POST through IHttpService and
 * hands the response to IErrorService.HandleAnyErrors. It then returns the response Content, so
 * callers receive a FileDto or a flag rather than the response wrapper.
 */
using System;
using System.Threading.Tasks;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Portable.Dtos;
using Portable.Dtos.Reports;
using Portable.Dtos.Tasks;

namespace Brirobex.WebBlazor.Client.Services;

public class ReportService : IReportService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;

    public ReportService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    /// <summary>
    /// The whole filter travels as the POST body, so none of its values appear in the URL.
    /// </summary>
    public async Task<FileDto> GetReportsForFilter(ReportFilterDto propertiesReportFilterDto)
    {
        var response = await _httpService.Post<FileDto>($"reports", propertiesReportFilterDto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
    
    /// <summary>
    /// reportType is written into the query by its enum name, because string interpolation calls
    /// ToString on it.
    /// </summary>
    public async Task<FileDto> GetReportsForUser(long userId, DateTime dateFrom, DateTime dateTo, ReportType reportType)
    {
        // The dates are sent in the round-trip format, URL-encoded, so the query text does not depend on the browser culture.
        var response = await _httpService.Get<FileDto>($"user/{userId}/reports?reportType={reportType}&dateFrom={Uri.EscapeDataString(dateFrom.ToString("o"))}&dateTo={Uri.EscapeDataString(dateTo.ToString("o"))}");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    /// <summary>
    /// userId selects the target in the route, and loggedInUserId is sent on its own as the request
    /// body.
    /// </summary>
    public async Task<bool> SendWeeklyReportsForUser(long userId, long loggedInUserId)
    {
        var response = await _httpService.Post<bool>($"reports/weekly-visitors/{userId}", loggedInUserId);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    /// <summary>
    /// Follows the same pattern as GetReportsForFilter, posting the task filter to the tasks report
    /// route.
    /// </summary>
    public async Task<FileDto> GetTasksReport(GetTaskReportDto dto)
    {
        var response = await _httpService.Post<FileDto>($"reports/tasks", dto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
}
