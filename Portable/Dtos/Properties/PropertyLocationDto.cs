/*
 * Describes a geofence as a GeoJSON feature collection, with its centre and an optional circle
 * radius.
 */
using GeoJSON.Net.Feature;

namespace Portable.Dtos.Properties;

public class PropertyLocationDto
{
    public FeatureCollection GeoFence { get; set; }
    public LocationDto GeoFenceCentre { get; set; }
    public double? CircleRadius { get; set; }
}
