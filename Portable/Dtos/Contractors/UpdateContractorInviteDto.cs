/*
 * Pairs a contractor id with a pre-company id for an invite update.
 */
namespace Portable.Dtos.Contractors;

public class UpdateContractorInviteDto
{
    public long ContractorId { get; set; }
    public long PreCompanyId { get; set; }
}
