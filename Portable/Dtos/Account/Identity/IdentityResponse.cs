/*
 * Holds error messages grouped by key; the dictionary starts empty.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Account.Identity;

public class IdentityResponse
{
    public Dictionary<object, List<string>> Errors { get; set; } = new();
}
