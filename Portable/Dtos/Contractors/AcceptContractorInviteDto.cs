/*
 * Accepts a contractor invite, given the inviting and invited company ids.
 */
namespace Portable.Dtos.Contractors;

public class AcceptContractorInviteDto
{
    public long InvitingCompanyId { get; set; }
    public long InvitedCompanyId { get; set; }
}
