/*
 * A risk report is either awaiting a response or dismissed.
 */
namespace Portable.Dtos.Enums.Risk;

public enum RiskReportStatus
{
    AwaitingResponse,
    Dismissed
}
