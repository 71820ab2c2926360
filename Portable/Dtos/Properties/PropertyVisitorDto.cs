/*
 * Describes one visitor at a property: the user's id, name, contact details and image, the
 * property and company names, their job and teams, the visitor type, arrival status and when that
 * event occurred, plus induction and reminder flags.
 */
using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;

namespace Portable.Dtos.Properties;

public class PropertyVisitorDto
{
    public long PropertyId { get; set; }
    public long UserId { get; set; }
    public string FullName { get; set; }
    public string Email { get; set; }
    public string PhoneNumber { get; set; }
    public string ProfileImageUri { get; set; }
    public string PropertyName { get; set; }
    public string CompanyName { get; set; }
    public string JobName { get; set; }
    public string OtherJobComment { get; set; }
    public List<string> TeamNames { get; set; }
    public VisitorType VisitorType { get; set; }
    public ArrivalEventStatus ArrivalEventStatus { get; set; }
    public DateTime EventOccurredUtc { get; set; }
    public bool IsInducted { get; set; }
    public bool SendingReminder { get; set; }
}
