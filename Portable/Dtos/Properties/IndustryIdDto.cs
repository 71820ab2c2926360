/*
 * Pairs an industry id string with a monitoring company id.
 */
namespace Portable.Dtos.Properties;

public class IndustryIdDto
{
    public long MonitoringCompanyId { get; set; }
    public string IndustryId { get; set; }
}
