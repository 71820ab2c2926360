/*
 * Carries the time property content last changed and the server assembly version.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Portable.Dtos.Kiosk;

public class KioskVersionsDto
{
    public DateTime PropertyContentLastChangedUtc { get; set; }

    [JsonConverter(typeof(VersionConverter))]
    public Version ServerAssemblyVersion { get; set; }
}
