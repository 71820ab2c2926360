// Stand-in back end: what the account set-up flow reads from the other areas' records: the biosecurity (OSI)
// companies connected to a company (through the properties they monitor, the properties they suggested to its
// members, or an opt-in answer), the properties left without a company that a user may claim, and the industry
// ids the OSI companies gave the user's properties.
using System.Collections.Generic;
using System.Linq;
using Portable.Dtos.Properties;

namespace ApiServer;

public partial class Store
{
    /// <summary>The industry id each OSI company gave a property when its suggestion was linked, by (OSI company, property).</summary>
    public Dictionary<(long MonitoringCompanyId, long PropertyId), string> PropertyIndustryIds { get; } = new();

    /// <summary>The set-up flows started from an emailed link, as the client tracks them.</summary>
    public List<Portable.Dtos.TrackRegistrationDto> RegistrationsStarted { get; } = new();

    /// <summary>The first connected OSI company the company has not opted in to sharing with.</summary>
    public long? OsiCompanyRequestingToMonitor(long companyId) =>
        MonitoringCompanyIds(companyId).Where(id => !IsSharingApproved(companyId, id)).Select(id => (long?)id).FirstOrDefault();

    /// <summary>
    /// Properties whose owning company was deleted and that no remaining company manages are offered to claim to
    /// the admins of the company that owned them (the first of them who signs in takes the offer).
    /// </summary>
    public void OfferPropertiesLeftWithoutCompany(UserRecord user)
    {
        foreach (var property in Properties.Where(p => !p.IsDeleted && p.ClaimableByUserId == null &&
                     FindCompany(p.OwningCompanyId) == null && p.ManagingCompanyIds.All(c => FindCompany(c) == null) &&
                     Memberships.Any(m => m.CompanyId == p.OwningCompanyId && m.UserId == user.Id && m.IsAdmin && m.Status == BriroBex.Portable.Common.Enums.CompanyMembershipStatus.Active)))
        {
            property.ClaimableByUserId = user.Id;
        }
    }

    /// <summary>The properties of the user's companies, with the industry ids OSI companies gave them.</summary>
    public List<PropertyIndustryIdDto> PropertiesWithIndustryIds(UserRecord user) =>
        ActiveMemberships(user.Id).SelectMany(m => CompanyProperties(m.CompanyId)).Distinct().Select(p => new PropertyIndustryIdDto
        {
            Id = p.Id, Name = p.Name, Address = p.Address, TimeZone = p.TimeZone,
            IndustryIds = PropertyIndustryIds.Where(i => i.Key.PropertyId == p.Id)
                .Select(i => new IndustryIdDto { MonitoringCompanyId = i.Key.MonitoringCompanyId, IndustryId = i.Value }).ToList()
        }).ToList();
}
