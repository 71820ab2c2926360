namespace Brirobex.WebBlazor.Components.Models;

/// <summary>
/// One parsed row of a movement upload file. Each property can be given by its Brirobex id or its
/// industry id.
/// </summary>
public class MovementUploadCsvRow
{
    public long? SourcePropertyBrirobexId { get; set; }
    public string? SourcePropertyIndustryId { get; set; }
    public long? DestinationPropertyBrirobexId { get; set; }
    public string? DestinationPropertyIndustryId { get; set; }
    public DateTime OccurredUtc { get; set; }
    public DateTime? StartedUtc { get; set; }
    public long? UserId { get; set; }
    public string? Tags { get; set; }

    /// <summary>
    /// Formats as "[source-id at start] -&gt; [destination-id at occurred]. By user"; null values
    /// print as empty.
    /// </summary>
    public override string ToString()
    {
        return $"[{SourcePropertyBrirobexId}-{SourcePropertyIndustryId} at {StartedUtc}] -> [{DestinationPropertyBrirobexId}-{DestinationPropertyIndustryId} at {OccurredUtc}]. By {UserId}";
    }
}
