/*
 * Gives a property's id, name and whether it is paid.
 */
namespace Portable.Dtos.Subscription;

public class PropertyPaidStatusDto
{
    public long Id { get; set; }
    public string Name { get; set; }
    public bool IsPaid { get; set; }
}
