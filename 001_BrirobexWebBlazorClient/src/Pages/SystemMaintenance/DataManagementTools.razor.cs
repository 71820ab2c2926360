/*
 * Renders an admin-only maintenance page whose markup is built in code rather than Razor. Every
 * input is bound to a private field through a ValueChanged callback. Every button runs an async
 * handler that reads those fields, calls the system-maintenance service, and reports the outcome
 * through Snackbar. OnInitializedAsync looks up the logged-in user to set _isSystemAdmin and then
 * clears _isLoading; until that happens a skeleton is shown. Deleting all locations of interest
 * takes two steps: OpenConfirmDeleteDialog validates the property and shows a confirmation dialog,
 * and the dialog's action then calls DeleteAllLocationsOfInterest with the same property id field.
 */
namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Newtonsoft.Json;
using BriroBex.Portable.Common.DataEnums;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Client.Shared;
using Portable.Dtos.Properties;
using Portable.Dtos.FarmContent;
using Portable.Dtos.SystemMaintenance;
using System.Net.Http.Json;
using System.Text.RegularExpressions;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

[Microsoft.AspNetCore.Components.Route("/system-maintenance/data-management-tools")]
public class DataManagementTools : ComponentBase
{
    /// <summary>
    /// Holds either a comma-separated list of company ids or exactly "*" for all companies. It is
    /// cleared once a sync request has been sent, whatever the service returned.
    /// </summary>
    private string _companyCsv = "";
    /// <summary>
    /// Passed to the service as the raw string the user typed; this page does not parse or check
    /// it.
    /// </summary>
    private string _circlePropertyIdCsv = "";
    /// <summary>
    /// This field and the next two are bound to numeric text fields, so they start at 0 and hold 0
    /// until the user types a value.
    /// </summary>
    private long _propertyIdForKiosk;
    private long _propertyIdForCheckIn;
    private long _userIdForDeviceId;
    private string? _deviceIdFromUserId;
    /// <summary>
    /// Serves as both input and output: GetEncryptedString replaces this text with the encrypted
    /// result, so the same box then shows the output.
    /// </summary>
    private string? _rawText;
    private string? _deviceIdForUserId;
    private string? _userIdFromDeviceId;
    private string? _qrCodeFilename = "";
    private string? _qrCodeUrl = "";
    /// <summary>
    /// Set only in OnInitializedAsync from the logged-in user. It controls whether the tools are
    /// rendered.
    /// </summary>
    private bool _isSystemAdmin;
    /// <summary>
    /// Starts true so that the first render, which can happen before OnInitializedAsync finishes,
    /// shows the skeleton instead of the "not authorised" message.
    /// </summary>
    private bool _isLoading = true;
    /// <summary>
    /// Bound two-way to ConfirmActionDialog. OpenConfirmDeleteDialog toggles it rather than setting
    /// it, so it must stay in step with the dialog.
    /// </summary>
    private bool _isConfirmDeleteDialogVisible;

    [Microsoft.AspNetCore.Components.Inject]
    private IJSRuntime JsRuntime { get; set; }
    [Microsoft.AspNetCore.Components.Inject]
    private ISnackbar Snackbar { get; set; }
    [Microsoft.AspNetCore.Components.Inject]
    private IPropertyService PropertyService { get; set; }
    [Microsoft.AspNetCore.Components.Inject]
    private ISystemMaintenanceService SystemService { get; set; }
    [Microsoft.AspNetCore.Components.Inject]
    private IUserService UserService { get; set; }

    /// <summary>
    /// Fields prefixed _mapping back the three property-related sections: adding a location,
    /// deleting all locations, and unlinking from a group.
    /// </summary>
    private long _mappingPropertyId;
    private string? _mappingName;
    private string? _mappingLocation;
    private LocationOfInterestType _mappingType;
    private string? _mappingReference;
    private string? _mappingNotes;
    /// <summary>
    /// Shared by OpenConfirmDeleteDialog, which validates it, and DeleteAllLocationsOfInterest,
    /// which acts on whatever value it holds when the dialog action fires.
    /// </summary>
    private long _mappingPropertyIdToDelete;
    private long _mappingPropertyIdToUnlinkFromGroup;
    /// <summary>
    /// Filled by OpenConfirmDeleteDialog from the property lookup. It is read by the dialog body
    /// and the delete success message.
    /// </summary>
    private string? _mappingPropertyName;

    /// <summary>
    /// Kept as strings so FormatPhoneNumbers can use TryParse on them; both are null until the user
    /// types.
    /// </summary>
    private string _formatPhoneNumbersStartId;
    private string _formatPhoneNumbersEndId;

    /// <summary>
    /// Puts the confirmation dialog at the top level, outside the authorisation wrapper, and then
    /// the role-restricted page content. Sequence numbers are constant literals, and Blazor's diff
    /// relies on that to match frames between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ConfirmActionDialog>(0);
        builder.AddComponentParameter(1, "OnActionClicked", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteAllLocationsOfInterest));
        builder.AddComponentParameter(2, "Heading", "Delete all locations of interest");
        builder.AddComponentParameter(3, "IsVisible", _isConfirmDeleteDialogVisible);
        // Writes the dialog's visibility back into the field when the dialog reports a change.
        // Without this, the next toggle in OpenConfirmDeleteDialog would flip the flag the wrong
        // way.
        builder.AddComponentParameter(4, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => _isConfirmDeleteDialogVisible = value));
        // The body fragment reads _mappingPropertyName each time it renders, so it shows the name
        // looked up by the most recent OpenConfirmDeleteDialog call.
        builder.AddComponentParameter(5, "Body", (RenderFragment)(body => body.AddContent(0, "Are you sure you want to delete all the locations of interest for this " + _mappingPropertyName + " property?")));
        builder.CloseComponent();

        builder.OpenComponent<LoggedInAuthorizeView>(6);
        // Role gate applied by the authorisation view. BuildPageContent applies a second check
        // based on _isSystemAdmin.
        builder.AddComponentParameter(7, "Roles", new List<UserRoleType> { UserRoleType.SystemAdmin });
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)BuildPageContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Produces one of three outputs: a skeleton while loading, a not-authorised message for
    /// non-admins, or the full tool list. Each tool section has the same shape: a column div
    /// holding an h5 heading, an optional caption, and a wrapping row of inputs ending in a button.
    /// </summary>
    private void BuildPageContent(RenderTreeBuilder builder)
    {
        if (_isLoading)
        {
            builder.OpenComponent<MudSkeleton>(0);
            builder.AddComponentParameter(1, "Animation", Animation.Wave);
            builder.AddComponentParameter(2, "Height", "700px");
            builder.AddComponentParameter(3, "Width", "700px");
            builder.CloseComponent();
            return;
        }

        // Reached only after loading has finished, so a false value here reflects the user
        // service's answer rather than the default field value.
        if (!_isSystemAdmin)
        {
            builder.OpenElement(4, "p");
            builder.AddContent(5, Resource.NotAuthorisedToAccessResource);
            builder.CloseElement();
            return;
        }

        builder.OpenComponent<BrirobexPageTitle>(6);
        builder.AddComponentParameter(7, "Title", "Data Management Tools");
        builder.CloseComponent();

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "pa-4");
        builder.OpenComponent<PageHeader>(10);
        builder.AddComponentParameter(11, "Header", "Data Management Tools");
        builder.CloseComponent();

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "d-flex flex-column gap-4 pl-6 pt-4");
        builder.AddAttribute(14, "style", "max-width:700px;");

        // Sequence numbers jump in blocks (20, 40, 50, ...) for each section. Each literal must
        // stay unique within this builder method; the helpers add their own regions beneath these
        // numbers.
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "d-flex flex-column gap-2");
        AddText(builder, 22, Typo.h5, "Location of interest");
        AddText(builder, 23, Typo.caption, "CAUTION: Only support GeoJson (JSON) format. After import, if size/length info is inaccurate, tweak the polygon/line should update it. If there's no input for Name field, will try to set the name from file, otherwise default to number.");
        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "d-flex flex-wrap gap-3 align-center");
        // The generic argument of AddTextField is inferred from the field type, so this renders a
        // MudTextField<long> and the setter receives a parsed long.
        AddTextField(builder, 26, "Property Id", _mappingPropertyId, value => _mappingPropertyId = value);
        AddTextField(builder, 27, "Name (optional)", _mappingName, value => _mappingName = value);
        AddTextField(builder, 28, "Location", _mappingLocation, value => _mappingLocation = value);
        builder.OpenComponent<BrirobexSelect<LocationOfInterestType>>(29);
        builder.AddComponentParameter(30, "Label", "Type");
        // The items list is rebuilt on every render from LocationOfInterestTypes.AllTypes().
        builder.AddComponentParameter(31, "Items", LocationOfInterestTypes.AllTypes().ToList());
        builder.AddComponentParameter(32, "SelectedItem", _mappingType);
        builder.AddComponentParameter(33, "SelectedItemChanged", EventCallback.Factory.Create<LocationOfInterestType>(this, value => _mappingType = value));
        builder.CloseComponent();
        AddTextField(builder, 34, "Reference", _mappingReference, value => _mappingReference = value);
        AddTextField(builder, 35, "Notes", _mappingNotes, value => _mappingNotes = value);
        AddButton(builder, 36, ButtonType.Primary, EventCallback.Factory.Create<MouseEventArgs>(this, AddLocationOfInterest), "Add");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "class", "d-flex flex-column gap-2");
        AddText(builder, 42, Typo.h5, "Delete All Locations of Interest");
        AddText(builder, 43, Typo.caption, "CAUTION: It will delete all locations of interest for the property");
        builder.OpenElement(44, "div");
        builder.AddAttribute(45, "class", "d-flex flex-wrap gap-3 align-center");
        AddTextField(builder, 46, "Property Id", _mappingPropertyIdToDelete, value => _mappingPropertyIdToDelete = value);
        // This button only opens the confirmation; the actual deletion runs from the dialog's
        // OnActionClicked.
        AddButton(builder, 47, ButtonType.Danger, EventCallback.Factory.Create<MouseEventArgs>(this, OpenConfirmDeleteDialog), "Delete");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(50, "div");
        builder.AddAttribute(51, "class", "d-flex flex-column gap-2");
        AddText(builder, 52, Typo.h5, "Go to Kiosk");
        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "d-flex flex-wrap gap-4 align-center");
        AddTextField(builder, 55, "Property Id", _propertyIdForKiosk, value => _propertyIdForKiosk = value);
        AddButton(builder, 56, ButtonType.Primary, EventCallback.Factory.Create<MouseEventArgs>(this, GoToKiosk), "Go");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<MudDivider>(59);
        builder.CloseComponent();

        builder.OpenElement(60, "div");
        builder.AddAttribute(61, "class", "d-flex flex-column gap-2");
        AddText(builder, 62, Typo.h5, "Go to Check-in Link (web check-in)");
        builder.OpenElement(63, "div");
        builder.AddAttribute(64, "class", "d-flex flex-wrap gap-4 align-center");
        AddTextField(builder, 65, "Property Id", _propertyIdForCheckIn, value => _propertyIdForCheckIn = value);
        AddButton(builder, 66, ButtonType.Primary, EventCallback.Factory.Create<MouseEventArgs>(this, GoToCheckInLink), "Go");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<MudDivider>(69);
        builder.CloseComponent();

        builder.OpenElement(70, "div");
        builder.AddAttribute(71, "class", "d-flex flex-column gap-2");
        AddText(builder, 72, Typo.h5, "Encrypt raw text to a secure string");
        builder.OpenElement(73, "div");
        builder.AddAttribute(74, "class", "d-flex flex-wrap gap-4 align-center");
        // The lines argument makes this a four-line text area, because the raw text and its
        // encrypted replacement can be long.
        AddTextField(builder, 75, "Raw Text", _rawText, value => _rawText = value, lines: 4);
        AddButton(builder, 76, ButtonType.Primary, EventCallback.Factory.Create<MouseEventArgs>(this, GetEncryptedString), "Encrypt");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<MudDivider>(79);
        builder.CloseComponent();

        builder.OpenElement(80, "div");
        builder.AddAttribute(81, "class", "d-flex flex-column gap-2");
        AddText(builder, 82, Typo.h5, "Get Device Id By User Id");
        builder.OpenElement(83, "div");
        builder.AddAttribute(84, "class", "d-flex flex-wrap gap-4 align-center");
        AddTextField(builder, 85, "User Id", _userIdForDeviceId, value => _userIdForDeviceId = value);
        AddButton(builder, 86, ButtonType.Primary, EventCallback.Factory.Create<MouseEventArgs>(this, GetDeviceIdByUserId), "Get");
        builder.CloseElement();
        builder.OpenComponent<MudText>(87);
        // Shows the last lookup result as plain text; while the field is null, nothing appears.
        builder.AddComponentParameter(88, "ChildContent", (RenderFragment)(content => content.AddContent(0, _deviceIdFromUserId)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenComponent<MudDivider>(89);
        builder.CloseComponent();

        builder.OpenElement(90, "div");
        builder.AddAttribute(91, "class", "d-flex flex-column gap-2");
        AddText(builder, 92, Typo.h5, "Get User Id By Device Id");
        builder.OpenElement(93, "div");
        builder.AddAttribute(94, "class", "d-flex flex-wrap gap-4 align-center");
        AddTextField(builder, 95, "Device Id", _deviceIdForUserId, value => _deviceIdForUserId = value);
        AddButton(builder, 96, ButtonType.Primary, EventCallback.Factory.Create<MouseEventArgs>(this, GetUserIdByDeviceId), "Get");
        builder.CloseElement();
        builder.OpenComponent<MudText>(97);
        builder.AddComponentParameter(98, "ChildContent", (RenderFragment)(content => content.AddContent(0, _userIdFromDeviceId)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenComponent<MudDivider>(99);
        builder.CloseComponent();

        builder.OpenElement(100, "div");
        builder.AddAttribute(101, "class", "d-flex flex-column gap-2");
        AddText(builder, 102, Typo.h5, Resource.RecalculatePropertyCircles);
        builder.OpenElement(103, "div");
        builder.AddAttribute(104, "class", "d-flex flex-wrap gap-4 align-center");
        // The label and button text come from localised resources, unlike the literal strings used
        // by the other sections.
        AddTextField(builder, 105, Resource.PropertyIdCsv, _circlePropertyIdCsv, value => _circlePropertyIdCsv = value);
        AddButton(builder, 106, ButtonType.Primary, EventCallback.Factory.Create<MouseEventArgs>(this, RecalculatePropertyCircles), Resource.Recalculate);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<MudDivider>(109);
        builder.CloseComponent();

        builder.OpenElement(110, "div");
        builder.AddAttribute(111, "class", "d-flex flex-column gap-2");
        AddText(builder, 112, Typo.h5, "Sync Chargebee subscriptions to companies");
        AddText(builder, 113, Typo.caption, "CSV list of company ids, or * for all companies. * might take a few minutes to run.");
        builder.OpenElement(114, "div");
        builder.AddAttribute(115, "class", "d-flex flex-wrap gap-4 align-center");
        AddTextField(builder, 116, "Company csv", _companyCsv, value => _companyCsv = value);
        AddButton(builder, 117, ButtonType.Danger, EventCallback.Factory.Create<MouseEventArgs>(this, SyncChargebeeSubscriptionToCompanies), "Sync");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<MudDivider>(119);
        builder.CloseComponent();

        builder.OpenElement(120, "div");
        builder.AddAttribute(121, "class", "d-flex flex-column gap-2");
        AddText(builder, 122, Typo.h5, "Generate QR Code From URL");
        AddText(builder, 123, Typo.caption, "Please remember to test that the generated QR code works, as it might not work for small URLs (30 or less characters)");
        builder.OpenElement(124, "div");
        builder.AddAttribute(125, "class", "d-flex flex-wrap gap-3 align-center");
        AddTextField(builder, 126, "Filename", _qrCodeFilename, value => _qrCodeFilename = value);
        AddTextField(builder, 127, "URL", _qrCodeUrl, value => _qrCodeUrl = value);
        AddButton(builder, 128, ButtonType.Primary, EventCallback.Factory.Create<MouseEventArgs>(this, GenerateQrCode), "Generate");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<MudDivider>(129);
        builder.CloseComponent();

        builder.OpenElement(130, "div");
        builder.AddAttribute(131, "class", "d-flex flex-column gap-2");
        AddText(builder, 132, Typo.h5, "Format phone numbers");
        AddText(builder, 133, Typo.caption, "Converts the format of all users with ids between these two values.");
        builder.OpenElement(134, "div");
        builder.AddAttribute(135, "class", "d-flex flex-wrap gap-3 align-center");
        // The placeholder describes what 0 means; this page passes 0 to the service unchanged,
        // like any other id.
        AddTextField(builder, 136, "Start Id", _formatPhoneNumbersStartId, value => _formatPhoneNumbersStartId = value, placeholder: "Put 0 to format all");
        AddTextField(builder, 137, "End Id", _formatPhoneNumbersEndId, value => _formatPhoneNumbersEndId = value, placeholder: "Put 0 to format all");
        AddButton(builder, 138, ButtonType.Primary, EventCallback.Factory.Create<MouseEventArgs>(this, FormatPhoneNumbers), "Format");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<MudDivider>(139);
        builder.CloseComponent();

        builder.OpenElement(140, "div");
        builder.AddAttribute(141, "class", "d-flex flex-column gap-2");
        AddText(builder, 142, Typo.h5, "Take property out from property group");
        AddText(builder, 143, Typo.caption, "Unlinks a property and property group, typically useful to fix erroneous property group IDs (generally -1)");
        builder.OpenElement(144, "div");
        builder.AddAttribute(145, "class", "d-flex flex-wrap gap-3 align-center");
        AddTextField(builder, 146, "Property Id", _mappingPropertyIdToUnlinkFromGroup, value => _mappingPropertyIdToUnlinkFromGroup = value);
        AddButton(builder, 147, ButtonType.Danger, EventCallback.Factory.Create<MouseEventArgs>(this, UnlinkPropertyFromGroup), "Unlink property from group");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<MudDivider>(149);
        builder.CloseComponent();

        builder.OpenElement(150, "div");
        builder.AddAttribute(151, "class", "d-flex flex-column gap-4");
        // Has no inputs: clicking it sends one request, and the caption below states where the
        // work runs.
        AddButton(builder, 152, ButtonType.Secondary, EventCallback.Factory.Create<MouseEventArgs>(this, UpdatePropertyMobileSignificant), "Bulk Update Properties MobileSignificant");
        AddText(builder, 153, Typo.caption, "Run in Hangfire background jobs", "ml-2");
        builder.CloseElement();

        // Closes the column container opened at sequence 12, then the padded page container opened
        // at 8.
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Each helper opens a region at the caller's sequence number. Sequence numbers inside a region
    /// start again at 0, so the helper can be called many times and only the outer number has to
    /// differ. The Class parameter is added only when a CSS class is given.
    /// </summary>
    private static void AddText(RenderTreeBuilder builder, int sequence, Typo typo, string text, string? cssClass = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Typo", typo);
        if (cssClass != null)
            builder.AddComponentParameter(2, "Class", cssClass);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Builds an outlined, dense, clearable MudTextField&lt;T&gt;. Lines and Placeholder are added
    /// only when supplied. The EventCallback is created with this component as receiver, so after
    /// setValue writes the field, this page re-renders with the new value.
    /// </summary>
    private void AddTextField<T>(RenderTreeBuilder builder, int sequence, string label, T value, Action<T> setValue, int? lines = null, string? placeholder = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTextField<T>>(0);
        builder.AddComponentParameter(1, "Variant", Variant.Outlined);
        builder.AddComponentParameter(2, "Margin", Margin.Dense);
        builder.AddComponentParameter(3, "Label", label);
        if (lines.HasValue)
            builder.AddComponentParameter(4, "Lines", lines.Value);
        if (placeholder != null)
            builder.AddComponentParameter(5, "Placeholder", placeholder);
        builder.AddComponentParameter(6, "Clearable", true);
        builder.AddComponentParameter(7, "Value", value);
        builder.AddComponentParameter(8, "ValueChanged", EventCallback.Factory.Create<T>(this, setValue));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Wraps a BrirobexButton of medium size. The text is captured in the child-content closure.
    /// </summary>
    private static void AddButton(RenderTreeBuilder builder, int sequence, ButtonType type, EventCallback<MouseEventArgs> onClick, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<BrirobexButton>(0);
        builder.AddComponentParameter(1, "Size", ButtonSize.Medium);
        builder.AddComponentParameter(2, "Type", type);
        builder.AddComponentParameter(3, "OnClick", onClick);
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Runs once when the component initialises. The not-authorised snackbar is shown here, in
    /// addition to the message BuildPageContent renders.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        var user = await UserService.GetLoggedInUserAsync();
        _isSystemAdmin = user.IsSystemAdmin;

        if (!_isSystemAdmin)
            Snackbar.Add("Only system Admin can view this page", Severity.Error);

        _isLoading = false;
    }

    /// <summary>
    /// The result of the call is not inspected; the success message appears as soon as the awaited
    /// call returns.
    /// </summary>
    private async Task UpdatePropertyMobileSignificant()
    {
        await SystemService.UpdatePropertyMobileSignificant();
        Snackbar.Add("Job added", Severity.Success);
    }

    /// <summary>
    /// Sends the CSV text unparsed, then clears the field so the next batch starts empty.
    /// </summary>
    private async Task RecalculatePropertyCircles()
    {
        await SystemService.RecalculatePropertyCircles(_circlePropertyIdCsv);
        Snackbar.Add("Property circle calculation background jobs queued", Severity.Success);

        _circlePropertyIdCsv = "";
    }

    /// <summary>
    /// Splits on commas, parses each piece with long.Parse, and removes duplicates while keeping
    /// first-seen order. For example "5, 7,5" gives [5, 7], because long.Parse accepts surrounding
    /// whitespace. An empty piece as in "5,,7", a non-number, or a value beyond the long range
    /// throws, and the caller catches the exception.
    /// </summary>
    private List<long>? ExtractFromCsv(string csvIds)
    {
        return csvIds.Split(',').Select(long.Parse).Distinct().ToList();
    }

    /// <summary>
    /// Rejects blank input first. Exactly "*" sets IsSyncAllCompanies and leaves CompanyIds unset;
    /// any other text, including " *" with spaces, goes through ExtractFromCsv. On a parse error
    /// the method returns before clearing, so the user can correct the input.
    /// </summary>
    private async Task SyncChargebeeSubscriptionToCompanies()
    {
        if (string.IsNullOrWhiteSpace(_companyCsv))
        {
            Snackbar.Add("Please input company csv data", Severity.Error);
            return;
        }

        var request = new CompaniesSubscriptionSyncDto();
        if (_companyCsv == "*")
        {
            // every company
            request.IsSyncAllCompanies = true;
        }
        else
        {
            // specific companies
            try
            {
                request.CompanyIds = ExtractFromCsv(_companyCsv);
            }
            catch (Exception e)
            {
                Snackbar.Add("Error parsing company id list " + e.Message, Severity.Error);
                return;
            }
        }

        // A success message appears only when the service returns true; a false result produces no
        // message here.
        if (await SystemService.SyncChargebeeSubscriptionToCompanies(request))
        {
            Snackbar.Add("Successfully updated companies subscriptions", Severity.Success);
        }
        
        // Reached whether or not the service reported success.
        _companyCsv = "";
    }

    /// <summary>
    /// Checks that the property exists before asking for the kiosk URL. It then calls window.open
    /// through JS interop with the "_blank" target, so the URL opens in a new browser tab.
    /// </summary>
    private async Task GoToKiosk()
    {
        if (await CheckPropertyExist(_propertyIdForKiosk))
        {
            var url = await SystemService.GetKioskUrl(_propertyIdForKiosk);
            await JsRuntime.InvokeVoidAsync("open", url, "_blank");
        }
        else
            Snackbar.Add("Property doesn't exist", Severity.Error);
    }

    /// <summary>
    /// Same flow as GoToKiosk, but asks the service for the web check-in URL instead.
    /// </summary>
    private async Task GoToCheckInLink()
    {
        if (await CheckPropertyExist(_propertyIdForCheckIn))
        {
            var url = await SystemService.GetCheckInLinkUrl(_propertyIdForCheckIn);
            await JsRuntime.InvokeVoidAsync("open", url, "_blank");
        }
        else
            Snackbar.Add("Property doesn't exist", Severity.Error);
    }

    private async Task<bool> CheckPropertyExist(long propertyId)
    {
        return await SystemService.CheckPropertyExist(propertyId);
    }

    /// <summary>
    /// Sends the id without validation, so 0 is sent as is. The result is shown beneath the input,
    /// and the input is reset to 0.
    /// </summary>
    private async Task GetDeviceIdByUserId()
    {
        _deviceIdFromUserId = await SystemService.GetDeviceIdByUserId(_userIdForDeviceId);

        Snackbar.Add("Search Applied", Severity.Success);
        _userIdForDeviceId = 0;
    }

    private async Task GetUserIdByDeviceId()
    {
        // IsNullOrEmpty lets whitespace-only ids through to the service; only null or "" are
        // rejected here.
        if (string.IsNullOrEmpty(_deviceIdForUserId))
        {
            Snackbar.Add("Please input device Id data", Severity.Error);
            return;
        }

        _userIdFromDeviceId = await SystemService.GetUserIdByDeviceId(_deviceIdForUserId);

        Snackbar.Add("Search Applied", Severity.Success);
        _deviceIdForUserId = "";
    }

    /// <summary>
    /// Replaces _rawText with the service's result. Pressing Encrypt again therefore encrypts the
    /// already encrypted text.
    /// </summary>
    private async Task GetEncryptedString()
    {
        if (string.IsNullOrEmpty(_rawText))
        {
            Snackbar.Add("Please input company csv data", Severity.Error);
            return;
        }

        _rawText = await SystemService.GetEncryptedString(_rawText);
    }

    private async Task GenerateQrCode()
    {
        // Both values must be non-blank before the URL format is checked.
        if (string.IsNullOrWhiteSpace(_qrCodeUrl) || string.IsNullOrWhiteSpace(_qrCodeFilename))
        {
            Snackbar.Add("Please enter filename and URL", Severity.Error);
            return;
        }

        if (!IsValidUrl(_qrCodeUrl!))
        {
            Snackbar.Add("Please enter a valid URL", Severity.Error);
            return;
        }

        // Only the URL is sent; the filename is used locally for the download.
        var request = new QrCodeDto
        {
            Url = _qrCodeUrl
        };

        var qrCodeBytes = await SystemService.GenerateQrCode(request);

        // Download QR Code
        var wrapper = await DownloadFileWrapper.CreateInstance(JsRuntime);
        // Appends the extension to the field just before the download. For example "gate" becomes
        // "gate.png"; the field is cleared right afterwards.
        _qrCodeFilename += ".png";
        await wrapper.DownloadAs(_qrCodeFilename, qrCodeBytes);

        _qrCodeFilename = "";
        _qrCodeUrl = "";
    }

    /// <summary>
    /// Requires a non-zero property id, non-blank GeoJSON, and a chosen type. The text is
    /// deserialised with Newtonsoft as a FeatureCollection, and malformed JSON is reported through
    /// the catch. The inputs are not cleared, so clicking Add again creates another location from
    /// the same data.
    /// </summary>
    private async Task AddLocationOfInterest()
    {
        if (_mappingPropertyId == 0 || string.IsNullOrWhiteSpace(_mappingLocation) || _mappingType == LocationOfInterestType.NoTypeSelected)
        {
            Snackbar.Add("Invalid property Id, location or type", Severity.Error);
            return;
        }

        GeoJSON.Net.Feature.FeatureCollection? location;
        try
        {
            location = JsonConvert.DeserializeObject<GeoJSON.Net.Feature.FeatureCollection>(_mappingLocation);
        }
        catch (Exception e)
        {
            Snackbar.Add("Error parsing location GeoJSON " + e.Message, Severity.Error);
            return;
        }

        var newLoc = new LocationOfInterestDto
        {
            PropertyId = _mappingPropertyId,
            Name = _mappingName,
            LocationToImport = location,
            Type = _mappingType,
            Reference = _mappingReference,
            Notes = _mappingNotes,
            Color = "#BDFF00"
        };

        var newId = await SystemService.CreateLocationOfInterest(newLoc);
        Snackbar.Add($"Location of interest Id {newId} added", Severity.Success);
    }

    /// <summary>
    /// Rejects id 0, then looks up the property so that an unknown id is refused before the dialog
    /// appears. The name is stored for the dialog body and the success message, and the visibility
    /// flag is then toggled.
    /// </summary>
    private async Task OpenConfirmDeleteDialog()
    {
        if (_mappingPropertyIdToDelete == 0)
        {
            Snackbar.Add("Please enter property Id", Severity.Error);
            return;
        }

        var property = await PropertyService.GetPropertyTextById(_mappingPropertyIdToDelete);
        if (property == null)
        {
            Snackbar.Add("Invalid property Id", Severity.Error);
            return;
        }

        _mappingPropertyName = property.Name;

        _isConfirmDeleteDialogVisible = !_isConfirmDeleteDialogVisible;
    }

    /// <summary>
    /// Rejects id 0. Only a true result from the service produces a message; false is silent.
    /// </summary>
    private async Task UnlinkPropertyFromGroup()
    {
        if (_mappingPropertyIdToUnlinkFromGroup == 0)
        {
            Snackbar.Add("Please enter property Id", Severity.Error);
            return;
        }

        if (await SystemService.UnlinkPropertyFromGroup(_mappingPropertyIdToUnlinkFromGroup))
        {
            Snackbar.Add($"Successfully unlink property Id {_mappingPropertyIdToUnlinkFromGroup} from its group", Severity.Success);
        }
    }

    /// <summary>
    /// Called by the confirmation dialog's action. It deletes using the id currently in
    /// _mappingPropertyIdToDelete, and the message uses the name looked up when the dialog was
    /// opened.
    /// </summary>
    private async Task DeleteAllLocationsOfInterest()
    {
        if (await SystemService.DeleteAllLocationsOfInterest(_mappingPropertyIdToDelete))
        {
            Snackbar.Add($"All locations of interest with Property Id {_mappingPropertyIdToDelete} ({_mappingPropertyName}) deleted", Severity.Success);
        }
        
    }

    private static bool IsValidUrl(string url)
    {
        var validateRegex = new Regex(@"^(http|https|)\://|[a-zA-Z0-9\-\.]+\.[a-zA-Z](:[a-zA-Z0-9]*)?/?([a-zA-Z0-9\-\._\?\,\'/\\\+&%\$#\=~])*[^\.\,\)\(\s]$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        return validateRegex.IsMatch(url);
    }

    /// <summary>
    /// Calls the service only when both inputs parse as long. Null, blank or non-numeric text makes
    /// the method do nothing, with no message. The range is passed without ordering checks; for
    /// example "0" and "0" sends (0, 0). A false result is shown as a warning rather than an error.
    /// </summary>
    private async Task FormatPhoneNumbers(MouseEventArgs obj)
    {
        if (long.TryParse(_formatPhoneNumbersStartId, out long startId) && long.TryParse(_formatPhoneNumbersEndId, out long endId))
        {
            var success = await SystemService.FormatPhoneNumbers(startId, endId);
            if (success)
            {
                Snackbar.Add($"All phone numbers formatted between {startId} and {endId}", Severity.Success);
            } else
            {
                Snackbar.Add($"Failed to format phone numbers between {startId} and {endId} - check datadog", Severity.Warning);
            }
        }
    }
}
