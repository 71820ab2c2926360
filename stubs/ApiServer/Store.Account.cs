// Stand-in back end: the account area's records: the properties a company suggested to a user (shown in the sidebar
// and the set-up flow) and the tokens of the emailed account links.
using System;
using System.Collections.Generic;
using System.Linq;
using Portable.Dtos.MonitoredProperties;

namespace ApiServer;

public partial class Store
{
    /// <summary>Properties suggested to the owner whose email each carries.</summary>
    public List<SuggestedPropertyDto> SuggestedProperties { get; } = new();

    /// <summary>The tokens of the emailed confirm-email and reset-password links.</summary>
    public List<EmailedTokenRecord> EmailedTokens { get; } = new();

    public EmailedTokenRecord AddEmailedToken(UserRecord user, string purpose)
    {
        var token = new EmailedTokenRecord { Token = Endpoints.AuthEndpoints.NewToken(), UserId = user.Id, Purpose = purpose, ExpiresUtc = DateTime.UtcNow.AddDays(1) };
        EmailedTokens.Add(token);
        return token;
    }

    public EmailedTokenRecord FindEmailedToken(string token, string purpose) =>
        EmailedTokens.FirstOrDefault(t => t.Token == token && t.Purpose == purpose);
}

public class EmailedTokenRecord
{
    public string Token { get; set; }
    public long UserId { get; set; }
    public string Purpose { get; set; }
    public DateTime ExpiresUtc { get; set; }
    public bool IsUsed { get; set; }
}
