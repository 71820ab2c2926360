/*
 * Names a suggested property to delete and the company id that goes with it.
 */
namespace Portable.Dtos.MonitoredProperties;

public class DeleteSuggestedPropertyDto
{
    public long SuggestedPropertyId { get; set; }
    public long CompanyId { get; set; }
}
