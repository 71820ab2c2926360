/*
 * Fetches daily dashboard series: check-in counts, connection counts, snapshots of monitored
 * property counts, and a formatted graph of question counts. Every method's company id is optional
 * and defaults to null.
 */
using Brirobex.WebBlazor.Components.Models;
using Portable.Dtos.Monitor;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services
{
    public interface IOsiDashboardService
    {
        Task<List<MonitoredVisitsForDateDto>> GetDailyCheckInCounts(long? osiCompanyId = null);
        Task<List<ConnectionCountsForDateDto>> GetDailyConnectionCounts(long? osiCompanyId = null);
        Task<List<PropertyCountsForDateDto>> GetMonitoredPropertiesCountSnapshots(long? companyId = null);
        Task<RecordedMovementsGraphData> GetFormattedDailyQuestionsCount(long? companyId = null);
    }
}
