/*
 * Records one edit to an incident: when it happened, the editing user, the kind of edit and the
 * incident state captured with it.
 */
using System;
using Portable.Dtos.Enums;
using Portable.Dtos.User;

namespace Portable.Dtos.Incidents;

public class IncidentAuditDto
{
    public DateTime OccurredUtc { get; set; }
    public BasicUserProfileDto EditingUser { get; set; }
    public EditType EditType { get; set; }
    public IncidentAuditStateDto StateDto { get; set; }
}
