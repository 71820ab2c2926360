/*
 * Columns by which the companies list can be sorted.
 */
namespace Portable.Dtos.Enums;

public enum CompaniesSortColumn
{
    Id,
    Name,
    ChargeBeeId,
    NumPaidPropertyLicences,
    PropertySubscriptionLevel,
}
