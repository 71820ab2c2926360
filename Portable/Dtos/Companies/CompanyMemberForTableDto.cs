/*
 * A company member as one table row: membership id, status and last change in UTC, user profile,
 * job title, phone as country code plus number, admin and joined flags, and team names.
 */
using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.User;

namespace Portable.Dtos.Companies;

public class CompanyMemberForTableDto
{
    public long MembershipId { get; set; }
    public UserProfileDto UserProfile { get; set; }
    public string JobTitle { get; set; }
    public string PhoneCountryCode { get; set; }
    public string PhoneNumber { get; set; }
    public CompanyMembershipDisplayStatus MembershipStatus { get; set; }
    public DateTime MembershipLastModifiedUtc { get; set; }
    public bool HasAdminRights { get; set; }
    /// <summary>
    /// Nullable, so a row can leave team leadership unset.
    /// </summary>
    public bool? IsTeamLeader { get; set; }
    public bool IsJoined { get; set; }
    /// <summary>
    /// Starts empty, so a member in no team has an empty list rather than null.
    /// </summary>
    public List<string> TeamNames { get; set; } = new();
}
