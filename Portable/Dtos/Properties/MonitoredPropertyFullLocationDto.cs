/*
 * Pairs a movement property id object with that property's location details.
 */
using Portable.Dtos.Monitor;

namespace Portable.Dtos.Properties;

public class MonitoredPropertyFullLocationDto
{
    public MovementPropertyIdDto Id { get; set; }
    public PropertyLocationDto Location { get; set; }
}
