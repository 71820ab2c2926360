/*
 * Declares an asynchronous getter and setter for the shared CheckInLinkContext.
 */
namespace Brirobex.WebBlazor.Components.Services.Kiosk;

public interface ICheckInLinkService
{
    Task<CheckInLinkContext> GetCheckInLinkContext();
    Task SetCheckInLinkContext(CheckInLinkContext context);
}
