/*
 * Returns the minimum Serilog LogEventLevel asynchronously.
 */
using Serilog.Events;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services;

public interface IFeatureFlagService
{
    Task<LogEventLevel> GetMinimumLogLevel();
}
