/*
 * Describes one property by its id, name and address.
 */
namespace Portable.Dtos.Account;

public class UnclaimedUserPropertyDto
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Address { get; set; }
}
