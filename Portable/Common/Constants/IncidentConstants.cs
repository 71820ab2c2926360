using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;

namespace BriroBex.Portable.Common.Constants;

public static class IncidentConstants
{
    /// <summary>
    /// Places offered as suggestions when the location of an incident is typed.
    /// </summary>
    public static readonly IReadOnlyList<string> CommonLocations =
    [
        "Office", "Car park", "Workshop", "Warehouse", "Shed", "Yard", "Field", "Paddock", "Barn", "Kitchen",
        "Stairs", "Entrance", "Road", "Loading bay"
    ];

    public static readonly IReadOnlyList<FileTypeGroup> AllowedFileTypeGroups =
        [FileTypeGroup.Image, FileTypeGroup.Video, FileTypeGroup.Audio, FileTypeGroup.Document];
}
