/*
 * Pairs a recipient's email with the optional time of the latest invite.
 */
using System;

namespace Portable.Dtos.MonitoredProperties;

public class InviteRecipientDto
{
    public string EmailAddress { get; set; }
    public DateTime? LatestInviteSendTimeUtc { get; set; }
}
