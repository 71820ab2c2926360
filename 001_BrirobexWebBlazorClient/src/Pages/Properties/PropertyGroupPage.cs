/*
 * Shows one property group of a company: a back button, the group name, a debounced search box, an
 * admin-only edit/delete menu, and either a grid of the group's property cards or an empty state.
 * OnInitializedAsync first awaits EnsureLoggedInUserActiveCompanyMatches for the route's
 * CompanyId, then records whether the user is a company admin, and finally loads the group through
 * UpdateStates. Nothing below the back button renders until that load sets _loaded. Once loaded,
 * every dialog stays in the tree and is shown or hidden by its visibility flag, which two-way
 * bindings reset when the dialog closes itself. The share and delete-property dialogs both act on
 * _targetPropertyId, which the card callbacks set just before opening them.
 */
using System.Net;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Text;
using Portable.Dtos.Companies;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Client.Pages.Properties;

[Route("/companies/{CompanyId:long}/property-groups/{GroupId:long}")]
public class PropertyGroupPage : ComponentBase
{
    [Parameter] public long CompanyId { get; set; }
    [Parameter] public long GroupId { get; set; }
    /// <summary>
    /// Filled from the filter query parameter and also two-way bound to the search box, so typing
    /// refilters the grid at once, but the value is written back into the URL only when the box
    /// loses focus.
    /// </summary>
    [Parameter, SupplyParameterFromQuery] public string? Filter { get; set; }

    [Inject] private ISnackbar Snackbar { get; set; } = default!;
    [Inject] private NavigationManager NavManager { get; set; } = default!;
    [Inject] private IUserService UserService { get; set; } = default!;
    [Inject] private IPropertyService PropertyService { get; set; } = default!;
    [Inject] private IPropertyGroupService PropertyGroupService { get; set; } = default!;

    /// <summary>
    /// Set once during initialization and read only to decide whether the edit/delete menu renders.
    /// </summary>
    private bool _isCompanyAdmin = false;

    /// <summary>
    /// Visibility flags for the four dialogs: a menu item or card callback sets one to true, and
    /// the dialog's IsVisibleChanged binding sets it back to false; UpdateStates also clears the
    /// edit and delete-group flags.
    /// </summary>
    private bool _isEditDialogVisible = false;
    private bool _isDeleteDialogVisible = false;
    private bool _sharePropertyDialogVisible = false;
    private bool _deletePropertyDialogVisible = false;

    /// <summary>
    /// The property the share and delete dialogs act on; both dialogs use it, so it holds whichever
    /// card was clicked last, and it is 0 until any card is clicked.
    /// </summary>
    private long _targetPropertyId;

    /// <summary>
    /// Null until the first load completes; while it is null, Group yields null and Properties
    /// yields an empty list.
    /// </summary>
    private PropertyGroupWithPropertiesDto? _groupWithPropertiesDto;

    private PropertyGroupDto? Group => _groupWithPropertiesDto?.Group;
    /// <summary>
    /// Falling back to an empty list lets the Any() check during rendering choose the empty state
    /// instead of throwing when no data is present.
    /// </summary>
    private List<PropertyCardDto> Properties => _groupWithPropertiesDto?.Properties ?? [];

    private bool _loaded;

    /// <summary>
    /// Each builder call's sequence number is tied to its position in the source so the renderer
    /// can diff frames between renders; new content needs numbers of its own rather than reusing
    /// existing ones.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<BrirobexPageTitle>(0);
        __builder.AddComponentParameter(1, "Title", RuntimeHelpers.TypeCheck<string>(Resource.PropertyGroup));
        __builder.CloseComponent();
        __builder.AddMarkupContent(2, "\r\n\r\n");
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "d-flex h100 flex-column px-4 px-sm-12 pt-2");
        __builder.OpenElement(5, "div");
        __builder.AddAttribute(6, "class", "d-flex");
        __builder.OpenComponent<MudButton>(7);
        // Goes to the managed properties list through NavigateToPropertyList, not back through
        // browser history.
        __builder.AddComponentParameter(8, "OnClick", RuntimeHelpers.TypeCheck<EventCallback<MouseEventArgs>>(EventCallback.Factory.Create<MouseEventArgs>(this, NavigateToPropertyList)));
        __builder.AddComponentParameter(9, "StartIcon", RuntimeHelpers.TypeCheck<string>("icon-chevron-left"));
        __builder.AddComponentParameter(10, "Class", "back-button");
        __builder.AddAttribute(11, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<MudText>(12);
            __builder2.AddComponentParameter(13, "Typo", RuntimeHelpers.TypeCheck<Typo>(Typo.subtitle2));
            __builder2.AddAttribute(14, "ChildContent", (RenderFragment)(__builder3 =>
            {
                __builder3.AddContent(15, Resource.AllProperties);
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
        // The dialogs, header and grid appear only after the group has been fetched, so none of
        // them render against a Group that has not been requested yet.
        if (_loaded)
        {
            __builder.OpenComponent<SharePropertyDialog>(16);
            // The share dialog receives the target id as a nullable long, while the delete dialog
            // below receives the same field as a plain long.
            __builder.AddComponentParameter(17, "PropertyId", RuntimeHelpers.TypeCheck<long?>(_targetPropertyId));
            __builder.AddComponentParameter(18, "CompanyId", RuntimeHelpers.TypeCheck<long>(CompanyId));
            __builder.AddComponentParameter(19, "ShareAction", RuntimeHelpers.TypeCheck<EventCallback<List<CompanyNameDto>>>(EventCallback.Factory.Create<List<CompanyNameDto>>(this, SharePropertyWithCompanies)));
            __builder.AddComponentParameter(20, "IsVisible", RuntimeHelpers.TypeCheck<bool>(_sharePropertyDialogVisible));
            __builder.AddComponentParameter(21, "IsVisibleChanged", RuntimeHelpers.TypeCheck<EventCallback<bool>>(EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => _sharePropertyDialogVisible = __value, _sharePropertyDialogVisible))));
            __builder.CloseComponent();
            __builder.AddMarkupContent(22, "\r\n        ");
            __builder.OpenComponent<DeletePropertyDialog>(23);
            __builder.AddComponentParameter(24, "PropertyId", RuntimeHelpers.TypeCheck<long>(_targetPropertyId));
            // After a property is deleted, the group is fetched again so the removed card
            // disappears; UpdateStates does not touch _deletePropertyDialogVisible, so hiding this
            // dialog is left to its IsVisibleChanged binding.
            __builder.AddComponentParameter(25, "OnDelete", RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, UpdateStates)));
            __builder.AddComponentParameter(26, "IsVisible", RuntimeHelpers.TypeCheck<bool>(_deletePropertyDialogVisible));
            __builder.AddComponentParameter(27, "IsVisibleChanged", RuntimeHelpers.TypeCheck<EventCallback<bool>>(EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => _deletePropertyDialogVisible = __value, _deletePropertyDialogVisible))));
            __builder.CloseComponent();
            __builder.OpenComponent<EditGroupDialog>(28);
            __builder.AddComponentParameter(29, "CompanyId", RuntimeHelpers.TypeCheck<long>(CompanyId));
            __builder.AddComponentParameter(30, "Group", RuntimeHelpers.TypeCheck<PropertyGroupDto?>(Group));
            // A successful edit reloads the group, and that reload also hides this dialog because
            // UpdateStates clears _isEditDialogVisible.
            __builder.AddComponentParameter(31, "Updated", RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, UpdateStates)));
            __builder.AddComponentParameter(32, "IsVisible", RuntimeHelpers.TypeCheck<bool>(_isEditDialogVisible));
            __builder.AddComponentParameter(33, "IsVisibleChanged", RuntimeHelpers.TypeCheck<EventCallback<bool>>(EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => _isEditDialogVisible = __value, _isEditDialogVisible))));
            __builder.CloseComponent();
            __builder.OpenComponent<ConfirmActionDialog>(34);
            __builder.AddComponentParameter(35, "Heading", RuntimeHelpers.TypeCheck<string>(Resource.ConfirmDelete));
            __builder.AddComponentParameter(36, "OnActionClicked", RuntimeHelpers.TypeCheck<EventCallback<MouseEventArgs>>(EventCallback.Factory.Create<MouseEventArgs>(this, DeleteGroup)));
            __builder.AddComponentParameter(37, "IsVisible", RuntimeHelpers.TypeCheck<bool>(_isDeleteDialogVisible));
            __builder.AddComponentParameter(38, "IsVisibleChanged", RuntimeHelpers.TypeCheck<EventCallback<bool>>(EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => _isDeleteDialogVisible = __value, _isDeleteDialogVisible))));
            __builder.AddAttribute(39, "Body", (RenderFragment)(__builder2 =>
            {
                __builder2.OpenComponent<MudText>(40);
                __builder2.AddAttribute(41, "ChildContent", (RenderFragment)(__builder3 =>
                {
                    // MarkupString renders its text as raw HTML, so the group name is HTML-encoded
                    // before it goes into the format string; a name such as <b>x</b> therefore
                    // appears as literal text and is not turned into bold markup.
                    __builder3.AddContent(42, new MarkupString(string.Format(Resource.ConfirmDeleteGroupFormatMarkup, WebUtility.HtmlEncode(Group?.GroupName))));
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
            __builder.OpenElement(43, "div");
            __builder.AddAttribute(44, "class", "d-flex flex-wrap flex-sm-nowrap justify-space-between justify-sm-end align-center gap-sm-x-4");
            __builder.OpenComponent<ResponsiveText>(45);
            __builder.AddComponentParameter(46, "Typo", RuntimeHelpers.TypeCheck<Typo>(Typo.h4));
            __builder.AddComponentParameter(47, "InvertTypo", RuntimeHelpers.TypeCheck<Typo>(Typo.h6));
            __builder.AddComponentParameter(48, "Breakpoint", RuntimeHelpers.TypeCheck<Breakpoint>(Breakpoint.LgAndUp));
            __builder.AddComponentParameter(49, "Class", "text-ellipses");
            // Reserves 50px on the same row for the admin menu, so a long group name is cut off by
            // the ellipsis class instead of pushing the menu aside.
            __builder.AddComponentParameter(50, "ContainerStyle", "max-width: calc(100% - 50px);");
            __builder.AddComponentParameter(51, "ContainerClass", "flex-grow-1 order-1");
            __builder.AddAttribute(52, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.AddContent(53, Group?.GroupName);
            }));
            __builder.CloseComponent();
            __builder.AddMarkupContent(54, "\r\n\r\n            ");
            __builder.OpenElement(55, "div");
            // With flex-wrap below the small breakpoint, order-3 drops the search box onto its own
            // line under the name and menu; from small up, order-sm-2 places it between them on
            // one row.
            __builder.AddAttribute(56, "class", "order-3 order-sm-2 flex-grow-1 flex-sm-grow-0");
            __builder.OpenComponent<MudTextField<string>>(57);
            __builder.AddComponentParameter(58, "Placeholder", RuntimeHelpers.TypeCheck<string>(Resource.Search));
            // ValueChanged fires only after typing pauses for this interval, so Filter, and with
            // it the grid, updates once per pause rather than on every keystroke.
            __builder.AddComponentParameter(59, "DebounceInterval", RuntimeHelpers.TypeCheck<double>(TextFieldConstants.RegularDebounceInterval));
            __builder.AddComponentParameter(60, "Variant", RuntimeHelpers.TypeCheck<Variant>(Variant.Outlined));
            __builder.AddComponentParameter(61, "AdornmentIcon", RuntimeHelpers.TypeCheck<string>("icon-search-sm"));
            __builder.AddComponentParameter(62, "Adornment", RuntimeHelpers.TypeCheck<Adornment>(Adornment.Start));
            __builder.AddComponentParameter(63, "IconSize", RuntimeHelpers.TypeCheck<Size>(Size.Small));
            __builder.AddComponentParameter(64, "Margin", RuntimeHelpers.TypeCheck<Margin>(Margin.Dense));
            __builder.AddComponentParameter(65, "Clearable", RuntimeHelpers.TypeCheck<bool>(true));
            // Writes the current filter into the URL when focus leaves the box, so a reload or
            // back navigation restores the search.
            __builder.AddComponentParameter(66, "OnBlur", RuntimeHelpers.TypeCheck<EventCallback<FocusEventArgs>>(EventCallback.Factory.Create<FocusEventArgs>(this, UpdateFilterQuery)));
            __builder.AddComponentParameter(67, "Style", "max-width: 300px;");
            __builder.AddComponentParameter(68, "Value", RuntimeHelpers.TypeCheck<string?>(Filter));
            __builder.AddComponentParameter(69, "ValueChanged", RuntimeHelpers.TypeCheck<EventCallback<string?>>(EventCallback.Factory.Create<string?>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => Filter = __value, Filter))));
            __builder.CloseComponent();
            __builder.CloseElement();
            // The edit and delete-group actions are offered only to company admins, as recorded
            // during initialization.
            if (_isCompanyAdmin)
            {
                __builder.OpenComponent<BrirobexMenu>(70);
                __builder.AddComponentParameter(71, "AnchorOrigin", RuntimeHelpers.TypeCheck<Origin>(Origin.BottomRight));
                __builder.AddComponentParameter(72, "Class", "order-2 order-sm-3");
                __builder.AddAttribute(73, "ChildContent", (RenderFragment)(__builder2 =>
                {
                    __builder2.OpenComponent<BrirobexMenuItem>(74);
                    // Menu items only set a flag; the dialogs already in the tree react to the new
                    // IsVisible value on the render that follows the callback.
                    __builder2.AddComponentParameter(75, "OnClick", RuntimeHelpers.TypeCheck<EventCallback<MouseEventArgs>>(EventCallback.Factory.Create<MouseEventArgs>(this, () => { _isEditDialogVisible = true; })));
                    __builder2.AddAttribute(76, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        __builder3.AddContent(77, Resource.Edit);
                    }));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(78, "\r\n                    ");
                    __builder2.OpenComponent<BrirobexMenuItem>(79);
                    __builder2.AddComponentParameter(80, "OnClick", RuntimeHelpers.TypeCheck<EventCallback<MouseEventArgs>>(EventCallback.Factory.Create<MouseEventArgs>(this, () => { _isDeleteDialogVisible = true; })));
                    __builder2.AddComponentParameter(81, "Destructive", RuntimeHelpers.TypeCheck<bool>(true));
                    __builder2.AddAttribute(82, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        __builder3.AddContent(83, Resource.Delete);
                    }));
                    __builder2.CloseComponent();
                }));
                __builder.CloseComponent();
            }
            __builder.CloseElement();
            __builder.OpenComponent<MudDivider>(84);
            __builder.AddComponentParameter(85, "Class", "my-2");
            __builder.CloseComponent();
            __builder.OpenElement(86, "div");
            __builder.AddAttribute(87, "class", "d-flex h100");
            // Any() is false both when the group has no properties and when the load returned no
            // data, and both cases show the empty state.
            if (Properties.Any())
            {
                __builder.OpenElement(88, "div");
                __builder.AddAttribute(89, "class", "w100");
                __builder.OpenComponent<global::Brirobex.WebBlazor.Components.Property.PropertyCardGrid>(90);
                __builder.AddComponentParameter(91, "Properties", RuntimeHelpers.TypeCheck<IEnumerable<PropertyCardDto>>(Properties));
                __builder.AddComponentParameter(92, "ShareCardAction", RuntimeHelpers.TypeCheck<EventCallback<PropertyCardDto>>(EventCallback.Factory.Create<PropertyCardDto>(this, ShowSharePropertyDialog)));
                __builder.AddComponentParameter(93, "DeleteCardAction", RuntimeHelpers.TypeCheck<EventCallback<PropertyCardDto>>(EventCallback.Factory.Create<PropertyCardDto>(this, ShowDeletePropertyDialog)));
                // Filtering happens inside the grid, so the empty state below depends only on the
                // group having no properties and not on whether the filter matches any of them.
                __builder.AddComponentParameter(94, "Filter", RuntimeHelpers.TypeCheck<string?>(Filter));
                __builder.CloseComponent();
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(95, "div");
                __builder.AddAttribute(96, "class", "d-flex justify-center w100");
                __builder.OpenComponent<EmptyState>(97);
                // Only the first element of the ImagePath tuple is used, as the image source.
                __builder.AddComponentParameter(98, "ImgSrc", RuntimeHelpers.TypeCheck<string>(ImagePath.NoPropertiesCircle.Item1));
                __builder.AddComponentParameter(99, "Heading", RuntimeHelpers.TypeCheck<string>(Resource.NoPropertiesHeading));
                __builder.AddComponentParameter(100, "Message", RuntimeHelpers.TypeCheck<string>(Resource.NoPropertiesInGroupMessage));
                // The empty state's back action leads to the same list as the back button at the
                // top.
                __builder.AddComponentParameter(101, "OnBackClicked", RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, NavigateToPropertyList)));
                __builder.CloseComponent();
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }

    /// <summary>
    /// Order matters here: the company check runs before anything is read, and the admin flag is
    /// set before UpdateStates sets _loaded, so the first full render already knows whether to show
    /// the menu.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await UserService.EnsureLoggedInUserActiveCompanyMatches(CompanyId);

        var user = await UserService.GetLoggedInUserAsync();
        _isCompanyAdmin = user.IsCompanyAdmin;

        await UpdateStates();
    }

    /// <summary>
    /// Rebuilds the page URL with the current filter; because the route stays the same, Blazor
    /// keeps this component and supplies the parameters again rather than running
    /// OnInitializedAsync a second time.
    /// </summary>
    private void UpdateFilterQuery()
    {
        NavManager.NavigateTo(PageUrls.PropertyGroup(CompanyId, GroupId, Filter));
    }

    /// <summary>
    /// Shared reload path for initialization, group edits and property deletion: it hides the edit
    /// and delete-group dialogs, fetches the group with its properties, marks the page loaded and
    /// requests a render.
    /// </summary>
    private async Task UpdateStates()
    {
        _isEditDialogVisible = false;
        _isDeleteDialogVisible = false;

        _groupWithPropertiesDto = await PropertyGroupService.GetGroupWithProperties(CompanyId, GroupId);
        _loaded = true;

        // InvokeAsync queues the render request on the renderer's dispatcher, whichever context
        // the await above resumed on.
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Invoked from the confirm dialog. On success it closes the dialog, shows a success snackbar
    /// and leaves the deleted group's page for the property list. On failure it shows an error and
    /// leaves the dialog open.
    /// </summary>
    private async Task DeleteGroup()
    {
        var success = await PropertyGroupService.DeleteGroup(CompanyId, GroupId);

        if (success)
        {
            _isDeleteDialogVisible = false;
            Snackbar.Add(Resource.SuccessfullyDeleted, Severity.Success);
            NavigateToPropertyList();
        }
        else
        {
            Snackbar.Add(Resource.DeletionFailed, Severity.Error);
        }
    }

    /// <summary>
    /// Shares the target property with each selected company one awaited call at a time, in list
    /// order. A null result from the service simply produces no snackbar for that company, and an
    /// empty selection does nothing.
    /// </summary>
    private async Task SharePropertyWithCompanies(List<CompanyNameDto> selectedCompanies)
    {
        foreach (var company in selectedCompanies)
        {
            var sharedPropertyId = await PropertyService.SharePropertyWithCompany(_targetPropertyId, company.Id);
            if (sharedPropertyId is not null)
            {
                Snackbar.Add(string.Format(Resource.PropertyShared, company.Name), Severity.Success);
            }
        }
    }

    /// <summary>
    /// Stores the clicked card's id before raising the flag, so the dialog reads the right property
    /// on the render this callback triggers.
    /// </summary>
    private void ShowSharePropertyDialog(PropertyCardDto card)
    {
        _targetPropertyId = card.Id;
        _sharePropertyDialogVisible = true;
    }

    /// <summary>
    /// Same pattern as sharing: the target is set first, so the delete dialog and its OnDelete
    /// reload refer to the clicked card.
    /// </summary>
    private void ShowDeletePropertyDialog(PropertyCardDto card)
    {
        _targetPropertyId = card.Id;
        _deletePropertyDialogVisible = true;
    }

    /// <summary>
    /// Shared by the top back button, the empty state and a successful group deletion.
    /// </summary>
    private void NavigateToPropertyList()
    {
        NavManager.NavigateTo(PageUrls.ManagedProperties());
    }
}
