using System.Collections.Generic;

namespace BriroBex.Portable.Common.Constants;

public static class PropertyRulesConstants
{
    /// <summary>
    /// Lower-case file extensions with the dot.
    /// </summary>
    public static readonly IReadOnlySet<string> AcceptedExtensions =
        new HashSet<string> { ".pdf", ".doc", ".docx", ".txt", ".jpg", ".jpeg", ".png" };
}
