/*
 * Limits for company documents: a maximum name length and a set of accepted extensions whose
 * default lookup is case-sensitive, so an extension must be lower-cased before it is checked.
 */
using System.Collections.Generic;

namespace BriroBex.Portable.Common.Constants;

public static class CompanyDocumentsConstants
{
    public const int DocumentNameMaxLength = 100;

    /// <summary>
    /// Lower-case file extensions without the dot.
    /// </summary>
    public static readonly IReadOnlySet<string> AcceptedExtensions =
        new HashSet<string> { "pdf", "doc", "docx", "xls", "xlsx", "csv", "txt", "jpg", "jpeg", "png" };
}
