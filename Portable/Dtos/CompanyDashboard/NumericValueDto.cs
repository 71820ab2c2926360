/*
 * A metric's count, with an optional percentage that is null when absent.
 */
namespace Portable.Dtos.CompanyDashboard;

public class NumericValueDto
{
    public int Number { get; set; }
    public double? Percentage { get; set; }
}
