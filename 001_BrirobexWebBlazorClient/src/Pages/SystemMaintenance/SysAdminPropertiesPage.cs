/*
 * Blazor page whose render tree is written by hand. It is wrapped in a LoggedInAuthorizeView that
 * receives the system admin and system support roles. On initialization it reads the logged-in
 * user to decide whether to show a toolbar keyed by a numeric property id; that toolbar opens the
 * risks or incidents page or downloads the property's locations of interest as a JSON file. Below
 * it, a search box and button drive Search, which flips the page through a loading state into a
 * results table or a "No results found." message. Search runs on the button or on the Enter key,
 * never on typing alone.
 */
using Brirobex.WebBlazor.Client.Pages.Properties;
using Brirobex.WebBlazor.Client.Shared;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.SystemMaintenance;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Portable.Dtos.SystemMaintenance;

namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance;

[Route("/system-maintenance/properties")]
public class SysAdminPropertiesPage : ComponentBase
{
    [Inject]
    private IUserService UserService { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private IJSRuntime Js { get; set; }
    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private ISystemMaintenanceService SystemService { get; set; }

    /// <summary>
    /// Starts at 1 to match the numeric field's Min of 1, so the toolbar buttons have a valid id
    /// before the user types anything.
    /// </summary>
    private long _propertyId = 1;
    private List<PropertyAccessDto> _accessDtos = new();
    private bool _isSysAdmin;
    /// <summary>
    /// Assigned in OnInitializedAsync and used only by ExportLocationsOfInterest.
    /// </summary>
    private DownloadFileWrapper _downloadInterop;
    /// <summary>
    /// While true, the results area shows the overlay instead of the table or the empty message.
    /// </summary>
    private bool _loading;
    private string _searchText;

    /// <summary>
    /// The setter only stores the text; typing does not trigger a search.
    /// </summary>
    private string SearchText
    {
        get { return _searchText; }

        set
        {
            if (_searchText == value)
            {
                return;
            }

            _searchText = value;
        }
    }

    /// <summary>
    /// Every frame gets a hard-coded sequence number that Blazor uses to match frames between
    /// renders. New frames need their own unique numbers. The gaps, such as 14 and 19, are unused
    /// numbers.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<LoggedInAuthorizeView>(0);
        builder.AddComponentParameter(1, "Roles",
            new List<UserRoleType> { UserRoleType.SystemAdmin, UserRoleType.SystemSupport });
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(page =>
        {
            page.OpenComponent<BrirobexPageTitle>(3);
            page.AddComponentParameter(4, "Title", Resource.Properties);
            page.CloseComponent();

            // Depends on the IsSystemAdmin flag read during initialization, so users without it
            // see only the search section.
            if (_isSysAdmin)
            {
                page.OpenElement(5, "div");
                page.AddAttribute(6, "class", "d-flex gap-2 align-center pa-4");
                page.AddAttribute(7, "style", "max-width: 800px;");

                page.OpenComponent<MudNumericField<long>>(8);
                page.AddComponentParameter(9, "Variant", Variant.Outlined);
                page.AddComponentParameter(10, "Label", "Property Id");
                page.AddComponentParameter(11, "Min", 1L);
                page.AddComponentParameter(12, "Value", _propertyId);
                // The buttons' lambdas read _propertyId when clicked, so each one uses the latest
                // number entered rather than the value at render time.
                page.AddComponentParameter(13, "ValueChanged",
                    EventCallback.Factory.Create<long>(this, value => _propertyId = value));
                page.CloseComponent();

                page.OpenComponent<BrirobexButton>(15);
                page.AddComponentParameter(16, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => NavigationManager.NavigateTo(PageUrls.SysAdmin.PropertyRisks(_propertyId))));
                page.AddAttribute(17, "ChildContent", (RenderFragment)(text => text.AddContent(18, Resource.Risks)));
                page.CloseComponent();

                page.OpenComponent<BrirobexButton>(20);
                page.AddComponentParameter(21, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => NavigationManager.NavigateTo(PageUrls.SysAdmin.PropertyIncidents(_propertyId))));
                page.AddAttribute(22, "ChildContent", (RenderFragment)(text => text.AddContent(23, Resource.Incidents)));
                page.CloseComponent();

                page.OpenComponent<BrirobexButton>(25);
                // The lambda returns ExportLocationsOfInterest's Task, so the EventCallback awaits
                // the download before the component re-renders.
                page.AddComponentParameter(26, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => ExportLocationsOfInterest(_propertyId)));
                page.AddAttribute(27, "ChildContent",
                    (RenderFragment)(text => text.AddContent(28, Resource.ExportLocationsOfInterest)));
                page.CloseComponent();

                page.CloseElement();
            }

            page.OpenElement(29, "div");
            page.AddAttribute(30, "class", "d-flex pa-4 flex-column gap-2");

            page.OpenComponent<MudText>(31);
            page.AddComponentParameter(32, "Class", "mb-4 d-flex");
            page.AddComponentParameter(33, "Typo", Typo.h5);
            page.AddAttribute(34, "ChildContent", (RenderFragment)(text => text.AddContent(35, Resource.PropertyAccess)));
            page.CloseComponent();

            page.OpenElement(37, "div");
            page.AddAttribute(38, "class", "d-flex gap-4 flex-wrap align-center pb-4");
            page.AddAttribute(39, "style", "max-width: 900px;");

            page.OpenComponent<MudTextField<string>>(40);
            page.AddComponentParameter(41, "Variant", Variant.Outlined);
            page.AddComponentParameter(42, "Margin", Margin.Dense);
            page.AddComponentParameter(43, "Label", Resource.SearchByIdAddressName);
            // Immediate makes MudBlazor push the value on each keystroke, so SearchText already
            // holds the typed text when the Enter key handler runs Search.
            page.AddComponentParameter(44, "Immediate", true);
            page.AddComponentParameter(45, "OnKeyDown", EventCallback.Factory.Create<KeyboardEventArgs>(this, Enter));
            page.AddComponentParameter(46, "Clearable", true);
            page.AddComponentParameter(47, "Value", SearchText);
            page.AddComponentParameter(48, "ValueChanged",
                EventCallback.Factory.Create<string>(this, value => SearchText = value));
            page.CloseComponent();

            page.OpenComponent<BrirobexButton>(50);
            page.AddComponentParameter(51, "Type", ButtonType.Primary);
            page.AddComponentParameter(52, "Size", ButtonSize.Large);
            page.AddComponentParameter(53, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Search));
            page.AddAttribute(54, "ChildContent", (RenderFragment)(text => text.AddContent(55, Resource.Search)));
            page.CloseComponent();

            page.CloseElement();

            page.OpenComponent<MudDivider>(57);
            page.CloseComponent();

            page.CloseElement();

            page.OpenElement(59, "div");
            page.AddAttribute(60, "class", "px-4");

            // Exactly one of three states renders: overlay while loading, the table when the list
            // has items, or the message otherwise. The message also shows before any search,
            // because the list starts empty.
            if (_loading)
            {
                page.OpenComponent<LoadingOverlay>(61);
                page.AddComponentParameter(62, "IsVisible", true);
                page.CloseComponent();
            }
            else if (_accessDtos.Any())
            {
                page.OpenComponent<StandardTable<PropertyAccessDto>>(63);
                page.AddComponentParameter(64, "Items", _accessDtos);
                page.AddComponentParameter(65, "HeaderContent", (RenderFragment)(header =>
                {
                    // Each header helper consumes three sequence numbers (n, n+1, n+2), so the
                    // calls step by 4. For example, 66 uses 66, 67 and 68, and the next call
                    // starts at 70.
                    AddHeaderCell(header, 66, "Id");
                    AddHeaderCell(header, 70, "Address");
                    AddHeaderCell(header, 74, "Name");
                    AddHeaderCell(header, 78, "Connection Type");
                    AddHeaderCell(header, 82, "Admin Email");
                    AddHeaderCell(header, 86, "Company Id");
                    AddHeaderCell(header, 90, "Company Name");
                }));
                // The template runs once per item, and each row's cells capture that row's access.
                page.AddComponentParameter(93, "RowTemplate", (RenderFragment<PropertyAccessDto>)(access => row =>
                {
                    AddCell(row, 94, access.PropertyId);
                    AddCell(row, 98, access.PropertyAddress);
                    AddCell(row, 102, access.PropertyName);
                    AddCell(row, 106, access.ConnectionType);

                    // The admin email column is rendered through AccessUserLink instead of
                    // AddCell, so it gets the link component with px-1 padding rather than plain
                    // text.
                    row.OpenComponent<MudTd>(110);
                    row.AddAttribute(111, "ChildContent", (RenderFragment)(cell =>
                    {
                        cell.OpenComponent<AccessUserLink>(112);
                        cell.AddComponentParameter(113, "UserIdOrEmail", access.AdminEmail);
                        cell.AddComponentParameter(114, "Class", "px-1");
                        cell.CloseComponent();
                    }));
                    row.CloseComponent();

                    AddCell(row, 116, access.CompanyId);
                    AddCell(row, 120, access.CompanyName);
                }));
                page.CloseComponent();
            }
            else
            {
                page.OpenComponent<MudText>(123);
                page.AddAttribute(124, "ChildContent", (RenderFragment)(text => text.AddContent(125, "No results found.")));
                page.CloseComponent();
            }

            page.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Opens a MudTh at sequence, attaches ChildContent at sequence + 1, and writes the title at
    /// sequence + 2 inside the nested fragment.
    /// </summary>
    private static void AddHeaderCell(RenderTreeBuilder builder, int sequence, string title)
    {
        builder.OpenComponent<MudTh>(sequence);
        builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(cell => cell.AddContent(sequence + 2, title)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Same three-number layout as AddHeaderCell but with a MudTd. The value is passed as object so
    /// ids and strings share one helper.
    /// </summary>
    private static void AddCell(RenderTreeBuilder builder, int sequence, object value)
    {
        builder.OpenComponent<MudTd>(sequence);
        builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(cell => cell.AddContent(sequence + 2, value)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Runs once per component instance. The toolbar stays hidden until the user lookup completes
    /// and sets _isSysAdmin.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        _isSysAdmin = (await UserService.GetLoggedInUserAsync()).IsSystemAdmin;
        _downloadInterop = await DownloadFileWrapper.CreateInstance(Js);
    }

    /// <summary>
    /// Uses the number currently in the numeric field. The file name contains the property name as
    /// the service returns it, e.g. property "North" gives
    /// brirobex_North_locations-of-interest.json.
    /// </summary>
    private async Task ExportLocationsOfInterest(long propertyId)
    {
        // The returned DTO supplies both the name used in the file name and the
        // LocationsOfInterest content handed to DownloadAs.
        var locationOfInterestDto = await SystemService.GetLocationsOfInterest(propertyId);
        await _downloadInterop.DownloadAs(
            $"brirobex_{locationOfInterestDto.PropertyName}_locations-of-interest.json",
            locationOfInterestDto.LocationsOfInterest);
        // Reached only after DownloadAs returns; an exception from the service or the download
        // skips the success message.
        Snackbar.Add("Success", Severity.Success);
    }

    private async Task Enter(KeyboardEventArgs e)
    {
        // Only the Enter and NumpadEnter keys start a search; any other key is ignored.
        switch (e.Key)
        {
            case "Enter":
            case "NumpadEnter":
                await Search();
                break;
        }
    }

    private async Task Search()
    {
        // The loading flag is set and the old rows are cleared before the first re-render, so
        // stale results never show beside the overlay.
        _loading = true;
        _accessDtos.Clear();
        // Forces a render now, so the overlay appears while the service call below is awaited.
        await InvokeAsync(StateHasChanged);

        // Empty or whitespace-only text skips the service call. The list stays empty, so the error
        // snackbar appears together with "No results found."
        if (string.IsNullOrWhiteSpace(SearchText))
        {
            Snackbar.Add("We can't find any access as the search text is empty", Severity.Error);
        }
        else
        {
            // Replaces the list with the service result rather than adding to the cleared one.
            _accessDtos = await SystemService.GetPropertyAccess(SearchText);
        }

        // The flag is cleared before the final render, so that render shows the table or the
        // message instead of the overlay.
        _loading = false;
        await InvokeAsync(StateHasChanged);
    }
}
