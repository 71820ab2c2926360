/*
 * Names the host user and the visitor user by id for a host notification.
 */
namespace Portable.Dtos;

public class NotifyHostRequestDto
{
    public long HostUserId { get; set; }
    public long VisitorUserId { get; set; }
}
