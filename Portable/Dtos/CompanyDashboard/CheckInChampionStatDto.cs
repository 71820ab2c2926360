/*
 * One check-in champion row: name, email and check-in count.
 */
namespace Portable.Dtos.CompanyDashboard;

public class CheckInChampionStatDto
{
    public string Name { get; set; }
    public string Email { get; set; }
    public int NumCheckIns { get; set; }
}
