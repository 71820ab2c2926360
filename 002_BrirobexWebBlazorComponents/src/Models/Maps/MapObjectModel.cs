/*
 * Wraps a GeoJSON geometry as a map object that has an id and an anchor position. Equality and
 * hashing look only at the geometry, so two objects with different ids but equal geometries
 * compare equal.
 */
using GeoJSON.Net.Geometry;
using BriroBex.Portable.Common.Extensions;
using Position = GeoJSON.Net.Geometry.Position;

namespace Brirobex.WebBlazor.Components.Models.Maps;

public readonly struct MapObjectModel : IEquatable<MapObjectModel>
{
    private readonly string _generatedId;
    private readonly string? _suppliedId;

    internal IGeometryObject Geometry { get; }

    internal MapObjectModel(IGeometryObject geometry)
    {
        _suppliedId = null;
        // The default id is a new GUID with its dashes removed, which leaves 32 hexadecimal
        // characters.
        _generatedId = Guid.NewGuid().ToString().Replace("-", "");
        Geometry = geometry;
    }

    /// <summary>
    /// Runs the other constructor first, so a GUID is still generated. The supplied id then takes
    /// precedence in Id.
    /// </summary>
    internal MapObjectModel(IGeometryObject geometry, string id)
    : this(geometry)
    {
        _suppliedId = id;
    }

    internal string Id => _suppliedId ?? _generatedId;

    internal IPosition Position
    {
        get
        {
            // A point uses its own coordinates and a polygon uses GetLowestPosition. Any other
            // geometry, or a null result, falls back to position (0, 0).
            return (Geometry as Point)?.Coordinates
                   ?? (Geometry as Polygon)?.GetLowestPosition()
                   ?? new Position(0, 0);
        }
    }

    public bool Equals(MapObjectModel other)
    {
        return Geometry.Equals(other.Geometry);
    }

    public override bool Equals(object? obj)
    {
        return obj is MapObjectModel other && Equals(other);
    }

    public override int GetHashCode()
    {
        return Geometry?.GetHashCode() ?? 0;
    }

    public static bool operator ==(MapObjectModel left, MapObjectModel right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(MapObjectModel left, MapObjectModel right)
    {
        return !(left == right);
    }
}
