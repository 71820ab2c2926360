namespace BriroBex.Portable.Common.Models;

/// <summary>
/// One property to suggest for monitoring, as a row of the upload CSV file; coordinates are kept as typed.
/// </summary>
public class SuggestedMonitoredPropertyCsvRow
{
    public string PropertyName { get; set; }

    public string Address { get; set; }

    public string Email { get; set; }

    public string Phone { get; set; }

    public string IndustryId { get; set; }

    public string Latitude { get; set; }

    public string Longitude { get; set; }
}
