using System;
using System.Collections.Generic;

namespace Portable.Dtos.FarmContent;

/// <summary>
/// Compares monitoring company entries by their values, so an edited copy equals its original
/// until a field changes.
/// </summary>
public class MonitoringCompanyDetailsDtoEqualityComparer : IEqualityComparer<MonitoringCompanyDetailsDto>
{
    public bool Equals(MonitoringCompanyDetailsDto x, MonitoringCompanyDetailsDto y)
    {
        if (ReferenceEquals(x, y))
        {
            return true;
        }

        if (x is null || y is null)
        {
            return false;
        }

        return x.CompanyId == y.CompanyId &&
               x.Name == y.Name &&
               x.IndustryIdName == y.IndustryIdName &&
               x.IndustryIdValue == y.IndustryIdValue &&
               x.IndustryIdShownToPropertyAdmins == y.IndustryIdShownToPropertyAdmins;
    }

    public int GetHashCode(MonitoringCompanyDetailsDto obj)
    {
        return HashCode.Combine(obj.CompanyId, obj.Name, obj.IndustryIdName, obj.IndustryIdValue, obj.IndustryIdShownToPropertyAdmins);
    }
}
