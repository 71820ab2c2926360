/*
 * Outcomes of a company document's approval: approved, rejected or barred.
 */
namespace BriroBex.Portable.Common.DataEnums.CompanyDocuments;

public enum ApprovalStatus
{
    Approved,
    Rejected,
    Barred
}
