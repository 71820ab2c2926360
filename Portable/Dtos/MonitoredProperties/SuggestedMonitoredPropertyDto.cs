/*
 * Describes one suggested property by name, address, contact email and phone, industry id, and
 * optional latitude and longitude.
 */
namespace Portable.Dtos.MonitoredProperties;

public class SuggestedMonitoredPropertyDto
{
    public string PropertyName { get; set; }
    public string Address { get; set; }
    public string Email { get; set; }
    public string Phone { get; set; }
    public string IndustryId { get; set; }
    public double? Latitude { get; set; }
    public double? Longitude { get; set; }
}
