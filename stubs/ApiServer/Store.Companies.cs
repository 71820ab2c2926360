// Stand-in back end: companies and their memberships, which every other area of the api hangs off.
using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Companies;

namespace ApiServer;

public partial class Store
{
    public List<CompanyRecord> Companies { get; } = new();
    public List<MembershipRecord> Memberships { get; } = new();

    public CompanyRecord FindCompany(long? id) => Companies.FirstOrDefault(c => c.Id == id && !c.IsDeleted);

    public CompanyRecord AddCompany(string name, UserRecord creator)
    {
        var company = new CompanyRecord { Id = NextId(), Name = name?.Trim(), CreatedUtc = DateTime.UtcNow };
        Companies.Add(company);
        if (creator != null)
        {
            AddMembership(company, creator, CompanyMembershipStatus.Active, isAdmin: true);
            creator.ActiveCompanyId ??= company.Id;
        }
        return company;
    }

    public MembershipRecord AddMembership(CompanyRecord company, UserRecord user, CompanyMembershipStatus status, bool isAdmin)
    {
        var membership = new MembershipRecord
        {
            Id = NextId(), CompanyId = company.Id, UserId = user.Id, Status = status, IsAdmin = isAdmin,
            AuthCode = Endpoints.AuthEndpoints.NewToken(), LastModifiedUtc = DateTime.UtcNow
        };
        Memberships.Add(membership);
        return membership;
    }

    /// <summary>Makes the membership active; a user with no active company yet gets this one.</summary>
    public void ActivateMembership(MembershipRecord membership)
    {
        membership.Status = CompanyMembershipStatus.Active;
        membership.LastModifiedUtc = DateTime.UtcNow;
        FindUser(membership.UserId).ActiveCompanyId ??= membership.CompanyId;
    }

    /// <summary>The user's active memberships, in the companies that still exist.</summary>
    public IEnumerable<MembershipRecord> ActiveMemberships(long userId) =>
        Memberships.Where(m => m.UserId == userId && m.Status == CompanyMembershipStatus.Active && FindCompany(m.CompanyId) != null);

    public bool IsCompanyAdmin(long userId, long companyId) =>
        FindUser(userId)?.IsSystemAdmin == true ||
        ActiveMemberships(userId).Any(m => m.CompanyId == companyId && m.IsAdmin);

    public bool IsMember(long userId, long companyId) =>
        FindUser(userId)?.IsSystemAdmin == true || ActiveMemberships(userId).Any(m => m.CompanyId == companyId);
}

public class CompanyRecord
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public DateTime CreatedUtc { get; set; }
    public bool IsDeleted { get; set; }
    public bool IsOsiCompany { get; set; }
    public CompanyCreateDto Details { get; set; }
    public bool IsTasksOnWebEnabled { get; set; }
}

public class MembershipRecord
{
    public long Id { get; set; }
    public long CompanyId { get; set; }
    public long UserId { get; set; }
    public CompanyMembershipStatus Status { get; set; }
    public bool IsAdmin { get; set; }
    public string JobTitle { get; set; }
    public string AuthCode { get; set; }
    /// <summary>The code of the invite to become an admin, which the company's admins send an active member.</summary>
    public string AdminAuthCode { get; set; }
    public DateTime LastModifiedUtc { get; set; }
}
