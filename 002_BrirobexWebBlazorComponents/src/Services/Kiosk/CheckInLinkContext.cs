/*
 * Value-equality record struct pairing a property id with a user's email address for a kiosk
 * check-in link.
 */
namespace Brirobex.WebBlazor.Components.Services.Kiosk;

public record struct CheckInLinkContext(string PropertyId, string UserEmailAddress);
