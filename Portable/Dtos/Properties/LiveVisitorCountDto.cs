/*
 * Gives check-in and arrival counts for one property, by property id.
 */
namespace Portable.Dtos.Properties;

public class LiveVisitorCountDto
{
    public long PropertyId { get; set; }
    public int CheckInCount { get; set; }
    public int ArrivalCount { get; set; }
}
