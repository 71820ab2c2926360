/*
 * Carries a latitude and longitude pair; the two-argument constructor takes latitude first.
 */
namespace Portable.Dtos;

public class LocationDto
{
    public LocationDto()
    {
    }

    public LocationDto(double latitude, double longitude)
    {
        Latitude = latitude;
        Longitude = longitude;
    }

    public double Latitude { get; set; }
    public double Longitude { get; set; }
}
