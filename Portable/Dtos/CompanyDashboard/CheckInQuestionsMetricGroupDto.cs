/*
 * A metric group that also says whether check-in questions are enabled.
 */
namespace Portable.Dtos.CompanyDashboard;

public class CheckInQuestionsMetricGroupDto : MetricGroupDto
{
    public bool IsFeatureEnabled { get; set; }
}
