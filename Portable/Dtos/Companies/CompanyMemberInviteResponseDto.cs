/*
 * The invited member's table row and whether an SMS was sent.
 */
namespace Portable.Dtos.Companies;

public class CompanyMemberInviteResponseDto
{
    public CompanyMemberForTableDto InvitedMember { get; set; }
    public bool SmsWasSent { get; set; }
}
