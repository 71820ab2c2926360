/*
 * Builds a curved polyline between two latitude/longitude positions as GeoJSON coordinates.
 * GetFeatureCoordinatesForArcCurve returns the start point, then evenly spaced points along the
 * straight chord, each pushed sideways along the chord's perpendicular, then the end point. The
 * sideways push follows a symmetric profile that peaks mid-chord, scaled by chord length and line
 * type. Equality and hashing use only the four coordinates, so arcs with identical endpoints
 * collapse to one entry in hashed collections, while a reversed arc is a different key.
 */
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;
using GeoJSON.Net.Geometry;
using Position = GeoJSON.Net.Geometry.Position;

namespace Brirobex.WebBlazor.Components.Models;

// see the equals/getHashcode as this is likely to be used in a hashed collection
public class Arc : IEquatable<Arc>
{
    /// <summary>
    /// Copies the DTO's latitude and longitude into GeoJSON positions; later changes to the DTO
    /// don't affect the arc.
    /// </summary>
    internal Arc(LocationDto fromLocation, LocationDto toLocation)
    {
        FromPosition = new Position(fromLocation.Latitude, fromLocation.Longitude);
        ToPosition = new Position(toLocation.Latitude, toLocation.Longitude);
    }
    
    internal Arc(Position fromPosition, Position toPosition)
    {
        FromPosition = fromPosition;
        ToPosition = toPosition;
    }
    
    /// <summary>
    /// Return a new arc that is just like the current arc except the from and to positions have been reversed.
    /// This is not the same as rotating the curve. The new arc will lie on top of the current arc
    ///
    /// Like this:
    ///
    ///      ***       ===>
    ///     *   *
    /// A  *     * B
    ///
    ///     This is the same as:
    ///
    /// A  *     * B
    ///     *   *
    ///      ***       <===
    /// </summary>
    /// <returns></returns>
    internal Arc Reverse()
    {
        // The perpendicular in GetRotatedDiff follows the from-to direction, so in the swapped arc
        // the intermediate points are pushed the opposite way in coordinate space.
        return new Arc(ToPosition, FromPosition);
    }
    
    /// <summary>
    /// numPoints counts both endpoints. The value 2 gives a straight segment; 3, 5 and 9 give 1, 3
    /// or 7 intermediate points; any other value throws NotImplementedException from
    /// GetOffsetsForNumPoints.
    /// </summary>
    internal IEnumerable<IPosition?> GetFeatureCoordinatesForArcCurve(LineType lineType, int numPoints)
    {
        // Returns early because the offset table has no entry for two points.
        if (numPoints == 2)
        {
            return new List<IPosition?>
            {
                new Position(FromPosition.Latitude, FromPosition.Longitude),
                new Position(ToPosition.Latitude, ToPosition.Longitude)
            };
        }
        
        // The sign picks the side of the bulge and the divisor sets its size relative to the
        // chord. For a chord length of 10: the default is 0.2, ArcYellow is -0.04 and
        // ArcPinkSlight is about -0.12.
        var arcCurveWidth = lineType switch 
        {
            LineType.ArcPinkSlight => -ArcLength / 83.3,
            LineType.ArcYellow => -ArcLength / 250.0,
            _ => ArcLength / 50.0,
        };
        var rotatedDiff = GetRotatedDiff();
        var offsets = GetOffsetsForNumPoints(numPoints);
        
        var list = new List<IPosition?>
        {
            new Position(FromPosition.Latitude, FromPosition.Longitude)
        };
        
        for (var i = 0; i < offsets.Count; i++)
        {
            var point = GetNthPointOnCurve(arcCurveWidth, rotatedDiff, LatitudeDistance, LongitudeDistance, offsets, i);
            list.Add(point);
        }
        
        list.Add(new Position(ToPosition.Latitude, ToPosition.Longitude));
        
        return list;
    }

    /// <summary>
    /// MidPoint minus From is half the chord, so multiplying by 2/ArcLength gives a unit vector
    /// along it, and (-lng, lat) turns it 90 degrees. Example: From (0,0) to (0,4) gives ArcLength
    /// 4, unit (0,1) and perpendicular (-1,0).
    /// </summary>
    private Position GetRotatedDiff()
    {
        var diffLat = MidPoint.Latitude - FromPosition.Latitude;
        var diffLng = MidPoint.Longitude - FromPosition.Longitude;
        var diff = new Position(diffLat * 2 / ArcLength, diffLng * 2 / ArcLength);

        return new Position(-diff.Longitude, diff.Latitude);
    }

    /// <summary>
    /// Point n sits at fraction (n+1)/(count+1) of the chord; with 3 offsets these are 1/4, 2/4 and
    /// 3/4. It is then shifted by perpendicular times offsets[n] times width, so the middle offset
    /// of 1 gives the full width.
    /// </summary>
    private Position GetNthPointOnCurve(double arcCurveWidth, IPosition rotatedDiff, double latDist, double lngDist,
        IReadOnlyList<double> offsets, int n)
    {
        var linearPoint = new Position(
            FromPosition.Latitude + latDist * (n + 1) / (offsets.Count + 1),
            FromPosition.Longitude + lngDist * (n + 1) / (offsets.Count + 1)
        );

        return new Position(
            linearPoint.Latitude + (rotatedDiff.Latitude * offsets[n] * arcCurveWidth),
            linearPoint.Longitude + (rotatedDiff.Longitude * offsets[n] * arcCurveWidth)
        );
    }

    /// <summary>
    /// Each list has numPoints minus 2 entries and is symmetric, rising to 1 in the middle so the
    /// curve tapers toward both ends.
    /// </summary>
    private List<double> GetOffsetsForNumPoints(int numPoints)
    {
        var fiveOffsets = new List<double> { 0.753, 1, 0.753 };
        var nineOffsets = new List<double> { 0.442, 0.753, 0.938, 1, 0.938, 0.753, 0.442 };
        
        var offsets = numPoints switch
        {
            3 => new List<double> { 1 },
            5 => fiveOffsets,
            9 => nineOffsets,
            _ => throw new NotImplementedException(),
        };

        return offsets;
    }

    private Position MidPoint => new Position((FromPosition.Latitude + ToPosition.Latitude) / 2, (FromPosition.Longitude + ToPosition.Longitude) / 2);

    /// <summary>
    /// A straight Euclidean length in degree units, not a distance over the earth's surface.
    /// </summary>
    private double ArcLength => Math.Sqrt(LatitudeDistance * LatitudeDistance + LongitudeDistance * LongitudeDistance);

    private double LatitudeDistance => ToPosition.Latitude - FromPosition.Latitude;
    private double LongitudeDistance => ToPosition.Longitude - FromPosition.Longitude;
    
    private Position FromPosition { get; }
    private Position ToPosition { get; }
    
    /// <summary>
    /// Compares coordinate values, not position references, so this matches the fields that
    /// GetHashCode combines.
    /// </summary>
    public bool Equals(Arc? other)
    {
        if (other == null) return false;
        if (ReferenceEquals(this, other)) return true;
        return Equals(FromPosition?.Latitude, other.FromPosition?.Latitude) &&
               Equals(FromPosition?.Longitude, other.FromPosition?.Longitude) &&
               Equals(ToPosition?.Latitude, other.ToPosition?.Latitude) &&
               Equals(ToPosition?.Longitude, other.ToPosition?.Longitude);
    }

    public override bool Equals(object? obj)
    {
        if (obj == null) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != this.GetType()) return false;
        return Equals((Arc)obj);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(FromPosition?.Latitude, FromPosition?.Longitude, ToPosition?.Latitude, ToPosition?.Longitude);
    }
}
