using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;
using Newtonsoft.Json;

namespace Portable.Dtos;

public class BaseResponse
{
    public List<ErrorCode> ErrorCodes { get; set; } = new();

    /// <summary>
    /// The same list as ErrorCodes, so codes added on the client (a forbidden or unreadable answer)
    /// count as errors too. Not sent.
    /// </summary>
    [JsonIgnore]
    public List<ErrorCode> Errors => ErrorCodes;
}
