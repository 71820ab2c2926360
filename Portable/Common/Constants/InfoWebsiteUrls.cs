namespace BriroBex.Portable.Common.Constants;

/// <summary>
/// Where the "learn more" links lead: the app's own pages on the subject.
/// </summary>
public static class InfoWebsiteUrls
{
    public const string WhatIsTeams = "/companies/billing";
    public const string TeamLocator = "/Team/Locator";
}
