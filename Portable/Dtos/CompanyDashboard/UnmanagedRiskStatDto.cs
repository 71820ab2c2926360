/*
 * Unmanaged risk count for one property, with its name and address.
 */
namespace Portable.Dtos.CompanyDashboard;

public class UnmanagedRiskStatDto
{
    public string PropertyName { get; set; }
    public string PropertyAddress { get; set; }
    public int NumUnmanagedRisks { get; set; }
}
