/*
 * Describes one entry that is either a real property or a suggestion, with its recording flag,
 * name, address, optional coordinates and contact details.
 */
namespace Portable.Dtos.MonitoredProperties;

public class OsiPropertyOrSuggestedPropertyDto
{
    /// <summary>
    /// Read IsRealProperty first: the flag tells which kind of id this holds.
    /// </summary>
    public long PropertyIdOrSuggestionId { get; set; }
    public bool IsRealProperty { get; set; }
    public bool IsRecordingEnabled { get; set; }
    public string Name { get; set; }
    public string Address { get; set; }
    public string IndustryId { get; set; }
    public double? Lat { get; set; }
    public double? Lng { get; set; }
    public string ContactFirstName { get; set; }
    public string ContactLastName { get; set; }
    public string ContactEmail { get; set; }
    public string ContactPhoneNumber { get; set; }
}
