/*
 * Carries a property group's id and name.
 */
namespace Portable.Dtos.FarmContent;

public class PropertyGroupDto
{
    public long GroupId { get; set; }
    public string GroupName { get; set; }
}
