/*
 * Carries the reason text given when a risk report is dismissed.
 */
namespace Portable.Dtos.Risk;

public class DismissRiskReportDto
{
    public string Reason { get; set; }
}
