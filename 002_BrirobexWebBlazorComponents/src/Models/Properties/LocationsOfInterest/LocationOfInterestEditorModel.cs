/*
 * Holds the editable state of a location of interest: a list of map features, each wrapping one
 * geometry with a color property, plus separate label points placed on each polygon.
 * LocationOfInterestModel carries the descriptive fields and user-entered sizes alongside that
 * location. RecalculateSizes derives calculated area and length from the combined geometry. Copy
 * and Equals let an editor keep a snapshot and detect edits. The display strings prefer an entered
 * size over a calculated one.
 */
using GeoJSON.Net;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;

using Brirobex.WebBlazor.Components.Maps;
using Brirobex.WebBlazor.Components.Utils;

using BriroBex.Portable.Common.DataEnums;
using BriroBex.Portable.Common.Extensions;
using BriroBex.Portable.Common.Geography;

namespace Brirobex.WebBlazor.Components.Models.Properties.LocationsOfInterest;

/// <summary>
/// Features and LabelFeatures stay linked only by id: a label's id is its polygon feature's id
/// followed by "_label".
/// </summary>
internal sealed class LocationOfInterestLocationModel
{
    public List<Feature> Features { get; } = new();

    public List<Feature> LabelFeatures { get; } = new();

    public LocationOfInterestLocationModel()
    {
    }

    /// <summary>
    /// Flatten splits the incoming geometry into parts, and each part becomes its own feature with
    /// a fresh id, so the source feature's id is not kept; the cast requires the generic Feature
    /// form.
    /// </summary>
    public LocationOfInterestLocationModel(Feature location, string color)
    {
        this.Color = color;

        foreach (IGeometryObject geometryObject in ((Feature<IGeometryObject, IDictionary<string, object>>)location).Geometry.Flatten())
        {
            this.AddGeometry(geometryObject, color);
        }
    }

    public string Color { get; set; }

    /// <summary>
    /// Rebuilt from Features on every access, so edits show at once, but each read builds a new
    /// collection.
    /// </summary>
    public GeometryCollection Geometry => new GeometryCollection(Features.Select(f => ((Feature<IGeometryObject, IDictionary<string, object>>)f).Geometry));

    public Feature AddGeometry(IGeometryObject geometryObject, string color)
    {
        Feature feature = CreateFeature(geometryObject, color);

        Features.Add(feature);

        // Only polygons get a label point; points and lines return here without one.
        if (geometryObject is not Polygon polygon)
        {
            return feature;
        }

        // The label sits at the center of mass of the coordinates returned by OuterCoordinates.
        var labelPoint = GeographyMath.CenterOfMass(polygon.OuterCoordinates());

        // The "_label" suffix is what RemoveFeature matches on, so both places must use the same
        // id scheme.
        LabelFeatures.Add(new Feature(new Point(labelPoint), properties: null, id: ((Feature<IGeometryObject, IDictionary<string, object>>)feature).Id + "_label"));

        return feature;
    }

    public void RemoveFeature(Feature feature)
    {
        Features.Remove(feature);
        // For a non-polygon feature no label has that id, so RemoveAll removes nothing.
        LabelFeatures.RemoveAll(f => ((Feature<IGeometryObject, IDictionary<string, object>>)f).Id == ((Feature<IGeometryObject, IDictionary<string, object>>)feature).Id + "_label");
    }

    /// <summary>
    /// The copy keeps the same features and labels in new lists, so feature ids are preserved.
    /// </summary>
    internal LocationOfInterestLocationModel Copy()
    {
        var copy = new LocationOfInterestLocationModel { Color = this.Color };
        copy.Features.AddRange(this.Features);
        copy.LabelFeatures.AddRange(this.LabelFeatures);
        return copy;
    }

    /// <summary>
    /// Compares the feature lists in order; a copy keeps its source's features, so it compares
    /// equal until edited.
    /// </summary>
    internal bool Equals(LocationOfInterestLocationModel other)
        => other.Features.SequenceEqual(this.Features);

    private static Feature CreateFeature(IGeometryObject geometryObject, string color)
    {
        IGeometryObject geometry = geometryObject;
        // A new GUID per call means adding the same geometry twice yields two distinct features
        // with different ids.
        string featureId = Guid.NewGuid().ToString();
        return new Feature(geometry, new GeoJsonProperties(GeoJsonUtils.Properties.Color(color)), featureId);
    }
}

public sealed class LocationOfInterestModel
{
    /// <summary>
    /// Metres per kilometre; LengthString uses it both to divide and as the switch-over threshold.
    /// </summary>
    private const int OneKm = 1000;

    /// <summary>
    /// This is null if the location of interest has not yet been saved.
    /// </summary>
    public long? Id { get; init; }

    internal string Name { get; set; }

    internal LocationOfInterestType? Type { get; set; }

    internal string Reference { get; set; }

    internal float? AreaSquareMeters { get; set; }

    /// <summary>
    /// A view over AreaSquareMeters with no storage of its own; setting null clears the
    /// square-metre value.
    /// </summary>
    internal float? AreaHectares
    {
        get => AreaSquareMeters.HasValue ? ((float)AreaSquareMeters).SquareMetersToHectares() : null;
        set => AreaSquareMeters = value.HasValue ? ((float)value).HectaresToSquareMeters() : (float?)null;
    }

    /// <summary>
    /// Filled only by RecalculateSizes, separate from the user-entered AreaSquareMeters.
    /// </summary>
    internal float? CalculatedAreaSquareMeters { get;
        set; }

    internal float? LengthMeters { get; set; }

    internal float? CalculatedLengthMeters { get; set; }

    internal string Notes { get; set; }

    internal LocationOfInterestLocationModel Location { get; set; } = new();

    /// <summary>
    /// Default color for a new location; Copy and Equals both include it.
    /// </summary>
    internal string Color { get; set; } = "#BDFF00";

    internal bool HasSize => this.AreaSquareMeters.HasValue
        || this.CalculatedAreaSquareMeters.HasValue
        || this.LengthMeters.HasValue
        || this.CalculatedLengthMeters.HasValue;

    internal string CalculatedAreaDisplayString => AreaString(this.CalculatedAreaSquareMeters);

    internal string CalculatedLengthDisplayString => LengthString(this.CalculatedLengthMeters);

    /// <summary>
    /// An entered area takes precedence, and the calculated one is shown only when none was
    /// entered.
    /// </summary>
    internal string AreaDisplayString => AreaString(this.AreaSquareMeters.HasValue ? this.AreaSquareMeters : this.CalculatedAreaSquareMeters);

    internal string LengthDisplayString => LengthString(this.LengthMeters.HasValue ? this.LengthMeters : this.CalculatedLengthMeters);

    private static string AreaString(float? areaSquareMeters)
    {
        // Null stays null so the UI can omit the value; otherwise hectares with up to four
        // decimals.
        return areaSquareMeters == null ? null : $"{areaSquareMeters.Value.SquareMetersToHectares():0.####} ha";
    }

    private static string LengthString(float? lengthMeters)
    {
        if (lengthMeters == null)
        {
            return null;
        }

        var lengthKm = lengthMeters / OneKm;

        // Strictly greater than: 1500 m gives "1.5 km", while exactly 1000 m gives "1000 m".
        return lengthMeters > OneKm ? $"{lengthKm:0.##} km" : $"{lengthMeters:0.##} m";
    }

    /// <summary>
    /// Location goes through its own Copy, so adding or removing features on the copy leaves the
    /// original's lists untouched.
    /// </summary>
    internal LocationOfInterestModel Copy()
        => new()
        {
            Id = this.Id,
            Name = this.Name,
            Location = this.Location.Copy(),
            Color = this.Color,
            Notes = this.Notes,
            Reference = this.Reference,
            Type = this.Type,
            AreaSquareMeters = this.AreaSquareMeters,
            CalculatedAreaSquareMeters = this.CalculatedAreaSquareMeters,
            LengthMeters = this.LengthMeters,
            CalculatedLengthMeters = this.CalculatedLengthMeters,
        };

    /// <summary>
    /// Floats are compared with a 0.001 tolerance through NearlyEqual, and Location through its
    /// in-order feature comparison.
    /// </summary>
    internal bool Equals(LocationOfInterestModel other)
    {
        if (other is null)
        {
            return false;
        }

        return other.Id == this.Id
            && other.Name == this.Name
            && other.Type == this.Type
            && other.Color == this.Color
            && other.Notes == this.Notes
            && other.Reference == this.Reference
            && other.Location.Equals(this.Location)
            && other.AreaSquareMeters.NearlyEqual(this.AreaSquareMeters, 0.001f)
            && other.CalculatedAreaSquareMeters.NearlyEqual(this.CalculatedAreaSquareMeters, 0.001f)
            && other.LengthMeters.NearlyEqual(this.LengthMeters, 0.001f)
            && other.CalculatedLengthMeters.NearlyEqual(this.CalculatedLengthMeters, 0.001f);
    }

    internal void RecalculateSizes()
    {
        // Any single polygon is enough, so a mixed set of polygons and lines still gets an area.
        if (this.Location.Geometry.Geometries.Any(g => g is Polygon))
        {
            this.CalculatedAreaSquareMeters = (float)this.Location.Geometry.Area();
        }
        else
        {
            this.CalculatedAreaSquareMeters = null;
        }

        // All is true for an empty collection, so an empty location gets a calculated length from
        // Length() rather than null.
        if (this.Location.Geometry.Geometries.All(g => g is LineString))
        {
            this.CalculatedLengthMeters = (float)this.Location.Geometry.Length();
        }
        else
        {
            this.CalculatedLengthMeters = null;
        }
    }
}
