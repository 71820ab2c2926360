/*
 * Declares report generation that returns files (by filter, for one user over a date range and
 * ReportType, or for tasks), plus sending a user's weekly reports along with the logged-in user's
 * id.
 */
using Portable.Dtos;
using Portable.Dtos.Reports;
using Portable.Dtos.Tasks;
using System.Threading.Tasks;
using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Components.Services.Property;

public interface IReportService
{
    Task<FileDto> GetReportsForFilter(ReportFilterDto propertiesReportFilterDto);
    Task<FileDto> GetReportsForUser(
        long userId,
        DateTime dateFrom,
        DateTime dateTo,
        ReportType reportType
    );
    Task<bool> SendWeeklyReportsForUser(long userId, long loggedInUserId);
    Task<FileDto> GetTasksReport(GetTaskReportDto dto);
}
