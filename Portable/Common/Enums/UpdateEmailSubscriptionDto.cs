namespace BriroBex.Portable.Common.Enums;

/// <summary>
/// A change to whether a user gets one kind of email, sent from an unsubscribe link; the link's auth code
/// stands in for a login.
/// </summary>
public class UpdateEmailSubscriptionDto
{
    public long UserId { get; set; }

    public string AuthCode { get; set; }

    public bool OptOut { get; set; }

    public EmailSubscriptionType SubscriptionType { get; set; }
}
