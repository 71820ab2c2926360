/*
 * One company admin, keyed by membership id, with name, email and profile image. Two flags say
 * whether they get all end-of-day notifications and all risk and incident notifications.
 */
using Portable.Dtos.Images;

namespace Portable.Dtos.Companies;

public class CompanyAdminDto
{
    public long MembershipId { get; set; }
    public string Name { get; set; }
    public string Email { get; set; }
    public ImageDto ProfileImage { get; set; }
    public bool AllEndOfDayNotifications { get; set; }
    public bool AllRiskAndIncidentNotifications { get; set; }
}
