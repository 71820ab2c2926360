/*
 * Carries a stored location of interest with its own id and owning property id. Its geometry is
 * one GeoJSON feature in Location, and a separate slot holds a feature collection for an import.
 */
using BriroBex.Portable.Common.DataEnums;
using GeoJSON.Net.Feature;

namespace Portable.Dtos.FarmContent;

public class LocationOfInterestDto
{
    public long Id { get; set; }
    public long PropertyId { get; set; }
    public string Name { get; set; }
    public Feature Location { get; set; }
    /// <summary>
    /// Holds a whole GeoJSON feature collection, where Location holds a single feature.
    /// </summary>
    public FeatureCollection LocationToImport { get; set; }
    public string Color { get; set; }
    public string Notes { get; set; }
    public string Reference { get; set; }
    public LocationOfInterestType Type { get; set; }
    public float? AreaSquareMeters { get; set; }
    public float? CalculatedAreaSquareMeters { get; set; }
    public float? LengthMeters { get; set; }
    public float? CalculatedLengthMeters { get; set; }
}
