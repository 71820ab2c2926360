/*
 * Team subscription tiers: Standard is 0, Premium is 1, Enterprise is 2.
 */
namespace BriroBex.Portable.Common.DataEnums;

public enum TeamSubscriptionLevel
{
    Standard,
    Premium,
    Enterprise
}
