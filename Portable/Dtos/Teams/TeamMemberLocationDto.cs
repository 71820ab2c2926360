/*
 * A user's place and movement: active, on-site and overdue flags, a last-seen time, a current
 * visit and a history, both as TeamMemberVisitDto. It holds a list of team names, where
 * TeamMemberDto holds a single TeamName.
 */
using BriroBex.Portable.Common.Enums;
using System;
using System.Collections.Generic;
using Portable.Dtos.Companies;
using Portable.Dtos.Images;

namespace Portable.Dtos.Teams;

public class TeamMemberLocationDto
{
    public long UserId { get; set; }
    public string Name { get; set; }
    public string PhoneNumber { get; set; }
    public ImageDto ProfileImage { get; set; }
    public List<string> TeamNames { get; set; }
    public CompanyMembershipStatus CompanyMembershipStatus { get; set; }
    public bool IsActive { get; set; }
    public bool IsOnSite { get; set; }
    public bool IsOverdue { get; set; }
    public DateTime? LastSeenUtc { get; set; }
    public TeamMemberVisitDto CurrentVisit { get; set; }
    public List<TeamMemberVisitDto> History { get; set; }
}
