using System.Collections.Generic;
using System.Linq;
using Portable.Dtos.Companies;
using Portable.Dtos.User;

namespace Portable.Dtos.Extensions;

public static class UserInfoDtoExtensions
{
    public static string FullName(this UserInfoDto dto)
    {
        return $"{dto.FirstName} {dto.LastName}".Trim();
    }

    /// <summary>
    /// The user's entry for the company, or null when the user is not a member of it.
    /// </summary>
    public static CompanyForSwitcherDto InfoForUserInCompany(this UserInfoDto dto, long companyId)
    {
        return dto.Companies?.FirstOrDefault(c => c.Id == companyId);
    }

    public static bool IsAdminForCompany(this UserInfoDto dto, long companyId)
    {
        return dto.InfoForUserInCompany(companyId)?.IsAdmin ?? false;
    }

    /// <summary>
    /// The traits sent with the analytics identify call.
    /// </summary>
    public static Dictionary<string, string> ToSegmentTraits(this UserInfoDto dto)
    {
        return new Dictionary<string, string>
        {
            { "email", dto.Email },
            { "firstName", dto.FirstName },
            { "lastName", dto.LastName },
            { "companyId", dto.ActiveCompanyId?.ToString() },
            { "company", dto.ActiveCompany?.Name },
        };
    }
}
