/*
 * Whether a recurring task's end time is enabled or disabled.
 */
namespace Brirobex.WebBlazor.Components.Models.Tasks;

public enum TaskRecurringEndTimeStatus
{
    Enabled,
    Disabled
}
