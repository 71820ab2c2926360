/*
 * Risk report model that hides the base Id with a non-nullable long and adds a report status.
 */
using Portable.Dtos.Enums.Risk;

namespace Brirobex.WebBlazor.Components.Models.Properties.Risks;

public class RiskReportModel : BaseRiskModel
{
    internal new long Id { get; set; }

    internal RiskReportStatus Status { get; set; }
}
