/*
 * Models one kind of emergency point on a map, such as assembly points or defibrillators, as a
 * list of MapObjectModel entries. The constructor turns a GeoJSON Point or MultiPoint into those
 * entries, and Geometry rebuilds a GeoJSON object from them in the shape that PointType dictates.
 * Copy, Equals and AddEmergencyLocation let an editor work on a duplicate and compare it with the
 * original. The two image path methods pick the unread and read marker file for Type.
 */
using GeoJSON.Net.Geometry;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Models.Maps;
using Point = GeoJSON.Net.Geometry.Point;
using Position = GeoJSON.Net.Geometry.Position;

namespace Brirobex.WebBlazor.Components.Models.Properties.Rules;

public class EmergencyLocationModel
{
    private const string EmergencyImageBasePath = "_content/Brirobex.WebBlazor.Components/images/emergency/";
    public EmergencyLocationType Type { get; set; }
    /// <summary>
    /// Set once at construction: HelipadLanding is the only type stored as Multipoint, and every
    /// other type is stored as a single Point.
    /// </summary>
    public EmergencyPointType PointType { get; init; }
    public List<MapObjectModel> Locations { get; init; } = new();

    public EmergencyLocationModel()
    {
    }

    public EmergencyLocationModel(EmergencyLocationType type, IGeometryObject geometry)
    {
        PointType = type == EmergencyLocationType.HelipadLanding
            ? EmergencyPointType.Multipoint
            : EmergencyPointType.Point;
        Type = type;
        // Geometry shapes other than Point and MultiPoint, and null, leave Locations empty; a
        // MultiPoint replaces the initialised list with one entry per coordinate.
        switch (geometry)
        {
            case Point point:
                Locations.Add(new MapObjectModel(point));
                return;
            case MultiPoint multiPoint:
                Locations = multiPoint.Coordinates.Select(p => new MapObjectModel(p)).ToList();
                return;
        }
    }

    private EmergencyLocationModel(EmergencyLocationType type, EmergencyPointType pointType,
        List<MapObjectModel> locations)
    {
        Type = type;
        PointType = pointType;
        Locations = locations;
    }

    /// <summary>
    /// Adds a single Point entry at the given coordinates and returns it so the caller can refer to
    /// the new marker.
    /// </summary>
    internal MapObjectModel AddEmergencyLocation(double latitude, double longitude)
    {
        var location = new MapObjectModel(new Point(new Position(latitude, longitude)));
        Locations.Add(location);

        return location;
    }

    /// <summary>
    /// The copy gets its own list, so adding or removing entries on it leaves the original's list
    /// unchanged.
    /// </summary>
    internal EmergencyLocationModel Copy()
    {
        return new EmergencyLocationModel(Type, PointType, Locations.ToList());
    }

    /// <summary>
    /// For Multipoint, every location's position becomes a Point of one MultiPoint, which is empty
    /// when Locations is empty; otherwise only the first location's geometry is used, or null when
    /// there are no locations.
    /// </summary>
    internal IGeometryObject? Geometry => PointType switch
    {
        EmergencyPointType.Multipoint => new MultiPoint(Locations.Select(loc => new Point(loc.Position))),
        _ => FirstGeometryOrNull
    };

    private IGeometryObject? FirstGeometryOrNull => Locations.Any()
        ? Locations.First().Geometry
        : null;

    /// <summary>
    /// Requires the exact same runtime type before handing off to the private field comparison
    /// below.
    /// </summary>
    public override bool Equals(object? obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return Equals((EmergencyLocationModel)obj);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine((int)Type, Locations);
    }

    private bool Equals(EmergencyLocationModel other)
    {
        return Type == other.Type && PointType == other.PointType ==
               Locations.SequenceEqual(other.Locations);
    }

    /// <summary>
    /// Returns the unread marker path for Type; NoLocationType and any value without a case give an
    /// empty string rather than a path.
    /// </summary>
    internal string GetPassiveImagePath()
    {
        return Type switch
        {
            EmergencyLocationType.AssemblyPoint => EmergencyImageBasePath + "emergency_marker_assembly_point_unread.png",
            EmergencyLocationType.FireExtinguisher =>
                EmergencyImageBasePath + "emergency_marker_fire_extinguisher_unread.png",
            EmergencyLocationType.WaterSource => EmergencyImageBasePath + "emergency_marker_water_source_unread.png",
            EmergencyLocationType.DefibrillatorPoint => EmergencyImageBasePath + "emergency_marker_aed_unread.png",
            EmergencyLocationType.PersonalFirstAidKit => EmergencyImageBasePath + "emergency_marker_first_aid_unread.png",
            EmergencyLocationType.HelipadLanding => EmergencyImageBasePath + "emergency_marker_helicopter_land_unread.png",
            EmergencyLocationType.SpillIncidentKit => EmergencyImageBasePath + "emergency_marker_spill_kit_unread.png",
            EmergencyLocationType.ElectricalSafetyBoard =>
                EmergencyImageBasePath + "emergency_electric_board_unread.png",
            EmergencyLocationType.HazardousSubstance => EmergencyImageBasePath + "emergency_marker_hazard_substance_unread.png",
            EmergencyLocationType.NoLocationType => "",
            _ => ""
        };
    }

    /// <summary>
    /// Same mapping as GetPassiveImagePath, using the read marker files.
    /// </summary>
    internal string GetActiveImagePath()
    {
        return Type switch
        {
            EmergencyLocationType.AssemblyPoint => EmergencyImageBasePath + "emergency_marker_assembly_point_read.png",
            EmergencyLocationType.FireExtinguisher =>
                EmergencyImageBasePath + "emergency_marker_fire_extinguisher_read.png",
            EmergencyLocationType.WaterSource => EmergencyImageBasePath + "emergency_marker_water_source_read.png",
            EmergencyLocationType.DefibrillatorPoint => EmergencyImageBasePath + "emergency_marker_aed_read.png",
            EmergencyLocationType.PersonalFirstAidKit => EmergencyImageBasePath + "emergency_marker_first_aid_read.png",
            EmergencyLocationType.HelipadLanding => EmergencyImageBasePath + "emergency_marker_helicopter_land_read.png",
            EmergencyLocationType.SpillIncidentKit => EmergencyImageBasePath + "emergency_marker_spill_kit_read.png",
            EmergencyLocationType.ElectricalSafetyBoard => EmergencyImageBasePath + "emergency_electric_board_read.png",
            EmergencyLocationType.HazardousSubstance => EmergencyImageBasePath + "emergency_marker_hazard_substance_read.png",
            EmergencyLocationType.NoLocationType => "",
            _ => ""
        };
    }
}
