/*
 * Registration details keyed by UserOrPreUserId, with a type, a referral and an optional referring
 * company id.
 */
using BriroBex.Portable.Common.Enums;

namespace Portable.Dtos;

public class TrackRegistrationDto
{
    public long UserOrPreUserId { get; set; }
    public RegistrationType RegistrationType { get; set; }
    public UserRegistrationReferral Referral { get; set; }
    public long? ReferralCompanyId { get; set; }
}
