namespace BriroBex.Portable.Common.Constants;

/// <summary>
/// Where the marketing links lead. There is no marketing website here, so each points to the app's own page
/// on the subject.
/// </summary>
public static class MarketingWebsiteUrls
{
    public const string Demo = "/get-access";
    public const string ContactUs = "/get-access";
    public const string Pricing = "/companies/billing";
    public const string TermsAndConditions = "/register";
    public const string PrivacyPolicy = "/join-brirobex";
}
