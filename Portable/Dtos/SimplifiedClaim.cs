using System.Security.Claims;

namespace Portable.Dtos;

/// <summary>
/// A claim of the logged-in user as the back end sends it: its type and value only.
/// </summary>
public class SimplifiedClaim
{
    public string Type { get; set; }
    public string Value { get; set; }

    public Claim BuildFullClaim()
    {
        return new Claim(Type, Value);
    }
}
