/*
 * Carries only a property group name, with no id.
 */
namespace Portable.Dtos.FarmContent;

public class PropertyGroupUpsertDto
{
    public string GroupName { get; set; }
}
