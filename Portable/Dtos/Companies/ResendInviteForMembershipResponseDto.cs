/*
 * Tells whether resending a membership invite stayed within the SMS limit.
 */
namespace Portable.Dtos.Companies;

public class ResendInviteForMembershipResponseDto
{
    public bool WithinSmsLimit { get; set; }
}
