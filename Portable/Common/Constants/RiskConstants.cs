/*
 * File type groups a risk may have attached; audio, which tasks and incidents allow, is not among
 * them.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;

namespace BriroBex.Portable.Common.Constants;

public static class RiskConstants
{
    public static readonly IReadOnlyList<FileTypeGroup> AllowedFileTypeGroups =
        [FileTypeGroup.Image, FileTypeGroup.Video, FileTypeGroup.Document];
}
