/*
 * Property subscription tiers, declared Free, Core, Complete, Enterprise, valued 0 to 3.
 */
namespace BriroBex.Portable.Common.DataEnums.Subscription;

public enum PropertySubscriptionLevel
{
    Free,
    Core,
    Complete,
    Enterprise
}
