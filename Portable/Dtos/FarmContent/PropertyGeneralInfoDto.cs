/*
 * Carries one titled value of a property's general info, with a flag for whether it can be copied.
 */
namespace Portable.Dtos.FarmContent;

public class PropertyGeneralInfoDto
{
    public PropertyGeneralInfoDto()
    {
    }

    /// <summary>
    /// Sets only PropertyId, so Id, Title and Value stay null and IsCopyable stays false.
    /// </summary>
    public PropertyGeneralInfoDto(long propertyId)
    {
        PropertyId = propertyId;
    }

    public long? Id { get; set; }
    public long? PropertyId { get; set; }
    public string Title { get; set; }
    public string Value { get; set; }
    public bool IsCopyable { get; set; }
}
