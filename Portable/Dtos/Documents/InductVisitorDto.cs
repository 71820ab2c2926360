/*
 * Names a visiting user to induct, with a Revert flag for the reverse.
 */
namespace Portable.Dtos.Documents;

public class InductVisitorDto
{
    public long VisitingUserId { get; set; }
    public bool Revert { get; set; }
}
