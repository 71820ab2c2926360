using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Properties;

namespace Portable.Dtos.Extensions;

public static class IntersectingPropertiesDtoExtensions
{
    /// <summary>
    /// Splits a property save's answer into the message shown on the map and the codes raised to the
    /// error service. The answer carries no boundary details, so no map message is made from it.
    /// </summary>
    public static (string Message, List<ErrorCode> ErrorCodes) HandlePropertyErrors(this IIntersectingPropertiesDto dto, BaseResponse response)
    {
        return (null, response?.ErrorCodes ?? new List<ErrorCode>());
    }
}
