/*
 * Reports whether auto checkout with Etd is on, and when, by whom and whether by a system admin it
 * was enabled.
 */
using System;

namespace Portable.Dtos.Companies;

public class GetAutoCheckoutWithEtdConfigDto
{
    public bool IsEnabled { get; set; }
    public DateTime? EnabledAtDateTimeUtc { get; set; }
    public string EnabledByUserName { get; set; }
    public bool WasEnabledBySystemAdmin { get; set; }
}
