using BriroBex.Portable.Common.DataEnums;

namespace BriroBex.Portable.Common.EnumExtensions;

public static class SuggestedPropertyReasonTypeExtensions
{
    /// <summary>
    /// The rank of the reason, 0 being the most telling; reasons are declared in this order.
    /// </summary>
    public static int Priority(this SuggestedPropertyReasonType reasonType) => (int)reasonType;
}
