/*
 * Drives the client side of kiosk and QR-link check-in. It holds per-visitor state (CurrentUser,
 * IsCheckInLink, IsPageInitialized and the user being created) and calls kiosk API routes keyed by
 * property id and auth code. IsCheckInLink picks the navigation base path and is also sent as a
 * query flag on check-in and registration. CheckInAndNavigate is the main path: it builds a
 * check-in request from CurrentUser, posts it, optionally records an induction, then navigates.
 * CurrentUser must be set before CheckIn or CreateInductionEvent run, because both read from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Models.Kiosk;
using Brirobex.WebBlazor.Components.Models.Users;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Kiosk;
using Portable.Dtos.Monitor;
using Portable.Dtos.Properties;
using Portable.Dtos.Users;

namespace Brirobex.WebBlazor.Client.Services.Kiosk;

public class KioskService : IKioskService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;

    public KioskUserModel CurrentUser { get; set; }
    public bool IsCheckInLink { get; set; }
    public bool IsPageInitialized { get; set; }
    public ICreatablePreUser CurrentlyCreatingUser { get; set; } = new PreUserModel();

    public KioskService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    /// <summary>
    /// For example, when IsCheckInLink is true, property 5 with code abc navigates to
    /// /checkin/5/abc/visiting; when it is false, the path starts with /kiosk.
    /// </summary>
    public string BaseUrl => IsCheckInLink ? "checkin" : "kiosk";

    /// <summary>
    /// Returns without navigating when check-in fails. The induction event is recorded only when
    /// the property has no risks, stamped with the current UTC time. Its result is ignored, so
    /// navigation still happens if it fails.
    /// </summary>
    public async Task CheckInAndNavigate(long propertyId, string authCode, NavigationManager navigationManager, KioskStateFlowDto flowOptions, bool propertyHasNoRisks)
    {
        var isCheckedIn = await CheckIn(propertyId, authCode);
        if (!isCheckedIn)
        {
            return;
        }
        if (propertyHasNoRisks) 
        {
            await CreateInductionEvent(propertyId, authCode, DateTime.UtcNow);
        }

        // Redirect to the visiting CRUD page if the flow requires it; Otherwise they're going to the CheckInSuccess page
        navigationManager.NavigateTo(flowOptions.WhoAreYouHereToSeeEnabled
            ? $"/{BaseUrl}/{propertyId}/{authCode}/visiting"
            : PageUrls.Kiosk.KioskCheckInSuccess(propertyId, authCode, IsCheckInLink));
    }

    private async Task<bool> CheckIn(long propertyId, string authCode)
    {
        // Each stored answer becomes a CheckInAnswerDto. The text is Resource.Yes only for
        // YesOrNoOption.Yes; every other option maps to Resource.No.
        var kioskDto = new KioskCheckInRequestDto
        {
            UserId = CurrentUser.Id,
            PhoneNumber = CurrentUser.PhoneNumber,
            SelectedJob = CurrentUser.SelectedJob,
            CheckInAnswers = CurrentUser.QuestionAnswers.Select(a => new CheckInAnswerDto {
                AnswerText = a.SelectedOption == YesOrNoOption.Yes ? Resource.Yes : Resource.No,
                AnswerYesOrNo = a.SelectedOption,
                QuestionId = a.QuestionId, 
                QuestionName = a.Name, 
                QuestionText = a.Text
            }).ToList(),
            Comments = CurrentUser.Comments,
            NumOfOtherVisitors = CurrentUser.NumOfOtherVisitors
        };
        
        return await CreateCheckIn(propertyId.ToString(), authCode, kioskDto);
    }

    private async Task<bool> CreateCheckIn(string propertyId, string authCode, KioskCheckInRequestDto dto)
    {
        // IsCheckInLink goes in the query so the server can tell a QR-link check-in from a kiosk
        // one.
        var response = await _httpService.Post<bool>($"Kiosk/{propertyId}/{authCode}/CheckIn?isCheckInLink={IsCheckInLink}", dto);
        _errorService.HandleAnyErrors(response);

        // Success means the response has no error codes. The bool Content returned by the server
        // is not consulted.
        return !response.ErrorCodes.Any();
    }
    
    public async Task<bool> CreateInductionEvent(long propertyId, string authCode, DateTime riskTime)
    {
        var dto = new KioskInductionEventDto
        {
            RiskLastModifiedUtc = riskTime, 
            UserId = CurrentUser.Id
        };
        
        var response = await _httpService.Post<bool>($"Kiosk/{propertyId}/{authCode}/InductionCompleted", dto);
        _errorService.HandleAnyErrors(response);

        // Uses the same success rule as CreateCheckIn: no error codes, regardless of Content.
        return !response.ErrorCodes.Any();
    }

    public async Task<Response<bool>> CreateCheckOut(string propertyId, string authCode, List<long> userIds)
    {
        // Returns the raw Response without the error service, leaving failure handling to the
        // caller.
        return await _httpService.Post<bool>($"Kiosk/{propertyId}/{authCode}/CheckOut", userIds);
    }

    public async Task<Response<KioskUserDto>> RegisterUser(string propertyId, string authCode, CreatingKioskUserDto userDto)
    {
        var response = await _httpService.Post<KioskUserDto>($"Kiosk/{propertyId}/{authCode}/Register?isCheckInLink={IsCheckInLink}", userDto);
        _errorService.HandleAnyErrors(response);

        return response;
    }

    public async Task<Response<List<UserDisambiguationDto>>> GetUsersWithPhoneNumber(string propertyId, string authCode, string phone, string prefix)
    {
        // Phone and prefix are URL-encoded so characters like '+' survive in the query. For
        // example, "+61" becomes "%2b61".
        var phoneNumber = HttpUtility.UrlEncode(phone);
        var prefix1 = HttpUtility.UrlEncode(prefix);
        return await _httpService.Get<List<UserDisambiguationDto>>($"Kiosk/{propertyId}/{authCode}/PhoneNumber?number={phoneNumber}&prefix={prefix1}");
    }

    public async Task<Response<KioskUserDto>> GetUserByEmail(string propertyId, string authCode, string email)
    {
        // The email is escaped with Uri.EscapeDataString, so '@' and '+' reach the server intact.
        return await _httpService.Get<KioskUserDto>($"Kiosk/{propertyId}/{authCode}/UserForEmail?email={Uri.EscapeDataString(email)}");
    }

    public async Task<Response<bool>> UpdateUserPhoneNumber(string propertyId, string authCode, ContactDto dto)
    {
        return await _httpService.Post<bool>($"Kiosk/{propertyId}/{authCode}/UserPhoneNumber", dto);
    }

    public async Task<Response<List<VisitingUserDto>>> GetCheckOutList(string propertyId, string authCode)
    {
        return await _httpService.Get<List<VisitingUserDto>>($"Kiosk/{propertyId}/{authCode}/CheckOutList");
    }

    public async Task<bool> IsUserCheckedIn(string propertyId, string authCode, string emailAddress)
    {
        // Returns only Content and never passes the response to the error service.
        var response = await _httpService.Get<bool>($"Kiosk/{propertyId}/{authCode}/IsUserCheckedIn?email={Uri.EscapeDataString(emailAddress)}");

        return response.Content;
    }

    public async Task<bool> NotifyHosts(string propertyId, string authCode, NotifyHostRequestDto dto)
    {
        var response = await _httpService.Post<bool>($"kiosk/{propertyId}/{authCode}/NotifyHost", dto);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<Response<long>> ReportMovementFromKiosk(long propertyId, string authCode, KioskReportedMovementDto movement)
    {
        var response = await _httpService.Post<long>($"Kiosk/{propertyId}/{authCode}/ReportMovement", movement);
        _errorService.HandleAnyErrors(response);

        return response;
    }
    
    public async Task<List<PropertyTextDto>> GetPropertiesForSearchQuery(long propertyId, string authCode, string searchText, int maxItems, bool includeTimeZone = false)
    {
        // Blank or whitespace-only search text returns an empty list without calling the server.
        if (string.IsNullOrWhiteSpace(searchText))
        {
            return new ();
        }
        
        // The search text is URL-encoded before it goes into the query string, alongside maxItems
        // and includeTimeZone.
        string paramSafeSearchText = HttpUtility.UrlEncode(searchText);
        var response = await _httpService.Get<List<PropertyTextDto>>(
            $"Kiosk/{propertyId}/{authCode}/PropertiesForSearchQuery?searchText={paramSafeSearchText}&maxItems={maxItems}&includeTimeZone={includeTimeZone}");

        return response.Content;
    }
}
