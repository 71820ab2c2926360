/*
 * Holds a property's id, name, address, time zone and public flag, and the user ids of its
 * property managers.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Properties;

public class PropertyTextDto
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Address { get; set; }
    public string TimeZone { get; set; }
    public bool IsPublic { get; set; }
    public List<long> PropertyManagerUserIds { get; set; }
}
