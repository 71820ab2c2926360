using System;
using System.Linq;

namespace BriroBex.Portable.Common.Constants;

public static class EmailConstants
{
    /// <summary>
    /// Whether the address belongs to one of the company's own domains, ignoring case and surrounding spaces.
    /// </summary>
    public static bool HasBrirobexEmailExtension(string email) =>
        new[] { "@brirobex.co.nz", "@getonside.com" }.Any(domain => email?.Trim().EndsWith(domain, StringComparison.OrdinalIgnoreCase) == true);
}
