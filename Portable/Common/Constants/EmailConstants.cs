using System;

namespace BriroBex.Portable.Common.Constants;

public static class EmailConstants
{
    /// <summary>
    /// Whether the address belongs to the company's own domain, ignoring case and surrounding spaces.
    /// </summary>
    public static bool HasBrirobexEmailExtension(string email) =>
        email?.Trim().EndsWith("@brirobex.co.nz", StringComparison.OrdinalIgnoreCase) == true;
}
