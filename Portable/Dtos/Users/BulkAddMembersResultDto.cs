/*
 * Two email lists, one for added and one for failed members, both starting empty.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Users;

public class BulkAddMembersResultDto
{
    public List<string> SuccessfullyAddedEmails { get; set; } = new();
    public List<string> FailedToAddEmails { get; set; } = new();
}
