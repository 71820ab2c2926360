/*
 * Declares no members, so an instance carries no data.
 */
namespace Portable.Dtos.Users;

public class BulkInvitationResultDto
{
}
