/*
 * Holds a team leader's membership id and name with an optional call sequence.
 */
namespace Brirobex.WebBlazor.Components.Models.Users;

public class TeamLeadersToOrderModel
{
    public long TeamMembershipId { get; set; }
    public string? Name { get; set; }
    public int? CallSequence { get; set; }
}
