/*
 * Adds a contractor proxy company to an inviting company, with a note and a flag to skip the
 * invite email.
 */
namespace Portable.Dtos.Contractors;

public class AddContractorDto
{
    public long InvitingCompanyId { get; set; }
    public long ContractorProxyCompanyId { get; set; }
    public string Note { get; set; }
    public bool DontSendInviteEmail { get; set; }
}
