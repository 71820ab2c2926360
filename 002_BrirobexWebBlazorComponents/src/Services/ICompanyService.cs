/*
 * Company operations: search, join requests, creation, name availability, settings, logo, members,
 * admins, property groups and visitors, plus two change events.
 */
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Images;
using Portable.Dtos.Properties;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services;

public interface ICompanyService
{
    /// <summary>
    /// Events can only be raised inside the implementing type, so SendSubscriptionChanged and
    /// SendCompanySettingsChanged let other code notify subscribers.
    /// </summary>
    event EventHandler SubscriptionChanged;
    event EventHandler CompanySettingsChanged;

    void SendSubscriptionChanged();
    void SendCompanySettingsChanged();

    /// <summary>
    /// includeOsiCompanies defaults to true in both searches.
    /// </summary>
    Task<CompanySearchResultsDto> SearchCompanies(string searchText, int maxItems, bool includeOsiCompanies = true);
    Task<CompanySearchResultsDto> SearchCompaniesIncludeLogo(string searchText, int maxItems, bool includeOsiCompanies = true);

    Task<bool> RequestToJoinCompany(long companyId);

    Task<long?> CreateCompany(CompanyCreateDto companyCreateDto);

    Task<bool> MembershipExists(long companyId, CompanyMembershipStatus status);

    //Check if a company is available for creation
    Task<bool> CheckCompanyAvailable(string companyName, bool includeDeleted = false);

    Task<string> GetCompanyNameForId(long companyId);
    
    /// <summary>
    /// The result is nullable, so a company may have no logo.
    /// </summary>
    Task<ImageDto?> GetCompanyLogo(long companyId);

    Task<GetCompanySettingsDto> GetCompanySettings(long companyId);

    /// <summary>
    /// PostCompanySettings and PostCompanyAdmins report their outcome as a bool.
    /// </summary>
    Task<bool> PostCompanySettings(long companyId, UpdateCompanySettingsDto dto);

    Task<List<CompanyMemberDto>> GetCompanyMembers(long companyId);
    Task<List<CompanyAdminDto>> GetCompanyAdmins(long companyId);
    Task<List<CompanyAdminJobTitleDto>> GetCompanyAdminJobTitleDtos(long companyId);

    Task<bool> PostCompanyAdmins(long companyId, List<CompanyAdminDto> dtos);

    Task<long> GetProxyCompanyIdFromCompanyId(long companyId);
    Task<List<PropertyGroupDto>> GetPropertyGroups(long companyId);
    /// <summary>
    /// take defaults to null, so callers can leave it out.
    /// </summary>
    Task<List<PropertyVisitorDto>> GetCompanyVisitors(long companyId, int? take = default);
    Task<IEnumerable<LiveVisitorCountDto>> GetCompanyVisitorsCounts(long companyId);
}
