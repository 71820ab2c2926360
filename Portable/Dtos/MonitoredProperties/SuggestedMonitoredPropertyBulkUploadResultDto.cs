namespace Portable.Dtos.MonitoredProperties;

/// <summary>
/// The back end's reply to a bulk upload of suggested properties.
/// </summary>
public class SuggestedMonitoredPropertyBulkUploadResultDto
{
}
