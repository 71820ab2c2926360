// Stand-in back end: the company area's own records: company settings, pre-companies (placeholder companies that a
// company creates for another and its contact can claim), company jobs and user profile details.
using System;
using System.Collections.Generic;
using System.Linq;
using Portable.Dtos.Account;
using Portable.Dtos.Companies;
using Portable.Dtos.Images;

namespace ApiServer;

public partial class Store
{
    public Dictionary<long, GetCompanySettingsDto> CompanySettings { get; } = new();
    public List<PreCompanyRecord> PreCompanies { get; } = new();
    public Dictionary<long, List<long>> CompanyJobIds { get; } = new();
    public Dictionary<long, EditProfileDto> UserProfiles { get; } = new();
    /// <summary>Admin notification choices by membership id.</summary>
    public Dictionary<long, CompanyAdminDto> AdminNotifications { get; } = new();

    public GetCompanySettingsDto Settings(CompanyRecord company)
    {
        if (!CompanySettings.TryGetValue(company.Id, out var settings))
        {
            settings = new GetCompanySettingsDto { Logo = new ImageDto(), CompanyAvatar = new ImageDto() };
            CompanySettings[company.Id] = settings;
        }
        settings.CompanyName = company.Name;
        settings.CompanyDescription = company.Description;
        settings.IsOsiCompany = company.IsOsiCompany;
        return settings;
    }

    /// <summary>An invited user who has not registered yet: a user record without a password.</summary>
    public UserRecord AddPreUser(string email, string firstName, string lastName, string phoneNumber)
    {
        var user = new UserRecord { Id = NextId(), Email = email?.Trim(), FirstName = firstName, LastName = lastName, PhoneNumber = phoneNumber };
        Users.Add(user);
        return user;
    }

    public IEnumerable<MembershipRecord> ActiveMembers(long companyId) =>
        Memberships.Where(m => m.CompanyId == companyId && m.Status == BriroBex.Portable.Common.Enums.CompanyMembershipStatus.Active);

    public static string FullName(UserRecord user) => user == null ? null : $"{user.FirstName} {user.LastName}".Trim();
}

public class PreCompanyRecord
{
    public long Id { get; set; }
    public string Name { get; set; }
    public long CreatedByCompanyId { get; set; }
    public PreCompanyCreateDto Details { get; set; }
    public string AuthCode { get; set; }
    /// <summary>The code with which a contact who had no account registers as the pre-user made for them.</summary>
    public string ContactAuthCode { get; set; }
    public bool Rejected { get; set; }
    public long? ClaimedCompanyId { get; set; }
    public DateTime CreatedUtc { get; set; }
}
