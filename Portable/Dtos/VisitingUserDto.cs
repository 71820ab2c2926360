/*
 * A user's id and names with a count of other visitors.
 */
namespace Portable.Dtos;

public class VisitingUserDto
{
    public long UserId { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public int OtherVisitors { get; set; }
}
