/*
 * Declares the kiosk session contract. It holds mutable state (the check-in-link flag, the user
 * being created, the current user, the page-initialized flag and a read-only BaseUrl) plus
 * asynchronous calls for check-in, check-out, phone lookup, registration, email lookup, induction
 * events, host notification, movement reports and property search. Because the state lives on the
 * service instance, every page sharing that instance sees the others' changes.
 */
using BriroBex.Portable.Common.DataEnums.Risks;
using Brirobex.WebBlazor.Components.Models.Users;
using Microsoft.AspNetCore.Components;
using Portable.Dtos;
using Portable.Dtos.Kiosk;
using Portable.Dtos.Monitor;
using Portable.Dtos.Properties;
using Portable.Dtos.Users;

namespace Brirobex.WebBlazor.Components.Services.Kiosk;

public interface IKioskService
{
    public bool IsCheckInLink { get; set; }

    public ICreatablePreUser CurrentlyCreatingUser { get; set; }
    public string BaseUrl { get; }
    public bool IsPageInitialized { get; set; }
    public KioskUserModel CurrentUser { get; set; }
    /// <summary>
    /// Receives the flow options, a propertyHasNoRisks flag and a NavigationManager together, so
    /// check-in and navigation happen in one call.
    /// </summary>
    Task CheckInAndNavigate(long propertyId, string authCode, NavigationManager navigationManager,
        KioskStateFlowDto flowOptions, bool propertyHasNoRisks);
    Task<Response<List<VisitingUserDto>>> GetCheckOutList(string propertyId, string authCode);
    Task<Response<bool>> CreateCheckOut(string propertyId,string authCode, List<long> userIds);
    /// <summary>
    /// The phone number and its prefix are passed separately, and the result is a list because
    /// several users can be returned.
    /// </summary>
    Task<Response<List<UserDisambiguationDto>>> GetUsersWithPhoneNumber(string farmId, string authCode, string phone, string prefix);
    Task<Response<KioskUserDto>> RegisterUser(string propertyId, string authCode, CreatingKioskUserDto userDto);
    Task<Response<KioskUserDto>> GetUserByEmail(string propertyId, string authCode, string email);
    Task<Response<bool>> UpdateUserPhoneNumber(string propertyId, string authCode, ContactDto dto);
    Task<bool> IsUserCheckedIn(string propertyId, string authCode, string userEmailAddress);
    Task<bool> CreateInductionEvent(long propertyId, string authCode, DateTime riskTime);
    Task<bool> NotifyHosts(string propertyId, string authCode, NotifyHostRequestDto dto);
    Task<Response<long>> ReportMovementFromKiosk(long propertyId, string authCode, KioskReportedMovementDto movement);
    /// <summary>
    /// includeTimeZone defaults to false, so callers must pass true to request time zone data.
    /// </summary>
    Task<List<PropertyTextDto>> GetPropertiesForSearchQuery(long propertyId, string authCode, string searchText, int maxItems, bool includeTimeZone = false);
}
