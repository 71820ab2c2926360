/*
 * Returns an optional property id and whether the property already exists.
 */
namespace Portable.Dtos.Properties;

public class CreatePropertyResponseDto : IIntersectingPropertiesDto
{
    public long? PropertyId { get; set; }
    public bool PropertyAlreadyExists { get; set; }
}
