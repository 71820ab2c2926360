/*
 * Pairs a property's text form with its industry id.
 */
using Portable.Dtos.Properties;

namespace Portable.Dtos.Monitor;

public class MovementPropertyDto
{
    public PropertyTextDto Property { get; set; }
    public string IndustryId { get; set; }
}
