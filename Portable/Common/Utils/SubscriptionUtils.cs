using BriroBex.Portable.Common.DataEnums.Subscription;

namespace BriroBex.Portable.Common.Utils;

public static class SubscriptionUtils
{
    /// <summary>
    /// Whether a company can change its plan itself: it needs a current plan and a known country, and an
    /// Enterprise plan is only changed through sales.
    /// </summary>
    public static bool AreChangesSupported(PropertySubscriptionLevel? level, string countryDualCode) =>
        level is not null and not PropertySubscriptionLevel.Enterprise && !string.IsNullOrWhiteSpace(countryDualCode);
}
