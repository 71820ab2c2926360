/*
 * Reports whether a check-in reminder applied, whether it was sent, and when the next one is
 * allowed.
 */
using System;

namespace Portable.Dtos.Properties;

public class SendCheckInReminderResultDto
{
    public bool ReminderNotApplicable { get; set; }
    public bool NotificationSent { get; set; }
    public DateTime NextNotificationAllowedAtUtc { get; set; }
}
