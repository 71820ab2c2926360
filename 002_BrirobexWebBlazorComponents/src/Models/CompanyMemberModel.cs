/*
 * Display data for one company member: contact details, profile image, job title, team names and
 * leader flag, admin rights, joined and membership status, whether the invite was resent and the
 * resend button's text, and the last time the membership changed in UTC.
 */
using Portable.Dtos.Images;
using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Components.Models;

public class CompanyMemberModel
{
    public long MembershipId { get; set; }
    public string? Email { get; set; }
    public string? FullName { get; set; }
    public ImageDto? ProfileImage { get; set; }
    public bool IsJoined { get; set; }
    public bool HasAdminRights { get; set; }
    public string? JobTitle { get; set; }
    public IEnumerable<string>? TeamNames { get; set; }
    public bool IsTeamLeader { get; set; }
    public CompanyMembershipDisplayStatus MembershipStatus { get; set; }
    public string? PhoneNumber { get; set; }
    public string? PhoneCountryCode { get; set; }
    public bool HasResentInvite { get; set; }
    public string? ResendInviteButtonText { get; set; }
    public DateTime MembershipLastModifiedUtc { get; set; }
}
