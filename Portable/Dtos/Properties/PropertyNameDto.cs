/*
 * Gives only a property's id and name.
 */
namespace Portable.Dtos.Properties;

public class PropertyNameDto
{
    public long Id { get; set; }
    public string Name { get; set; }
}
