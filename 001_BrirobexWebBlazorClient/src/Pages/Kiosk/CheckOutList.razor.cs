/*
 * Shows a kiosk check-out page where a visitor picks which checked-in people are leaving, confirms
 * the choice, and is sent to a success page. OnInitializedAsync loads the list from IKioskService
 * and sorts it by full name. While it loads, the body shows a skeleton; once loaded it shows one
 * checkbox per user. Ticking a checkbox sets IsSelectedToCheckOut on that model, which enables the
 * Next button. Next copies the ticked users into the confirmation dialog, and the dialog's
 * check-out callback posts their ids and then navigates away.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Brirobex.WebBlazor.Components.Templates;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Client.Pages.Kiosk;

[Layout(typeof(KioskLayout))]
[Route("/kiosk/{PropertyId:long}/{AuthCode}/checkout/list")]
[Route("/Kiosk/{PropertyId:long}/{AuthCode}/CheckOutList")]
public class CheckOutList : ComponentBase
{
    /// <summary>
    /// Marker attribute added with no value to the div elements this class builds by hand, so the
    /// same scoped styles apply to the list wrapper and to every row.
    /// </summary>
    private const string ScopeAttribute = "b-skbszhcvry";

    [Inject] private NavigationManager NavigationManager { get; set; } = null!;

    [Inject] private IKioskService KioskService { get; set; } = null!;

    [Parameter] public long PropertyId { get; set; }

    [Parameter] public string AuthCode { get; set; }

    /// <summary>
    /// Holds the loaded users sorted by full name; each model's IsSelectedToCheckOut flag is the
    /// live selection state.
    /// </summary>
    private List<CheckOutListUserModel> _users = new();
    /// <summary>
    /// A copy of the ticked users taken when Next is clicked, so the dialog and CheckOutUsers see a
    /// fixed set even if checkboxes change later.
    /// </summary>
    private List<CheckOutListUserModel> _usersToCheckOut = new();
    private bool _isConfirmationDialogVisible;
    /// <summary>
    /// Starts true so the first render, before the service call returns, shows the skeleton rather
    /// than the "no users" text.
    /// </summary>
    private bool _loadingUsers = true;

    /// <summary>
    /// The dialog is emitted before the template and is driven only by the IsVisible flag. Sequence
    /// numbers stay fixed per source position, and the body and footer fragments continue that
    /// numbering, so gaps are harmless.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KioskCheckoutConfirmationDialog>(0);
        builder.AddComponentParameter(1, "UsersToCheckOut", _usersToCheckOut);
        // Creating the callback with this as receiver makes the page re-render after the dialog's
        // check-out action completes.
        builder.AddComponentParameter(2, "OnCheckOutClicked", EventCallback.Factory.Create<bool>(this, CheckOutUsers));
        builder.AddComponentParameter(3, "IsVisible", _isConfirmationDialogVisible);
        // Lets the dialog close itself by writing back into the flag, like a two-way binding.
        builder.AddComponentParameter(4, "IsVisibleChanged",
            EventCallback.Factory.Create<bool>(this, value => { _isConfirmationDialogVisible = value; }));
        builder.CloseComponent();

        builder.OpenComponent<KioskTemplate>(6);
        builder.AddComponentParameter(7, "PropertyId", PropertyId);
        builder.AddComponentParameter(8, "AuthCode", AuthCode);
        builder.AddComponentParameter(9, "Heading", Resource.CheckOut);
        builder.AddComponentParameter(10, "HeadingColor", Color.Secondary);
        builder.AddComponentParameter(11, "KioskSecondsBeforeAutoRedirect", 120);
        builder.AddAttribute(12, "Body", (RenderFragment)RenderBody);
        builder.AddAttribute(37, "FooterLeft", (RenderFragment)RenderFooterLeft);
        builder.AddAttribute(39, "FooterRight", (RenderFragment)RenderFooterRight);
        builder.CloseComponent();
    }

    private void RenderBody(RenderTreeBuilder builder)
    {
        if (_loadingUsers)
        {
            builder.OpenComponent<MudSkeleton>(13);
            builder.AddComponentParameter(14, "Style", "width: 35%; height: 50px;");
            builder.CloseComponent();
            return;
        }

        if (_users.Count == 0)
        {
            builder.OpenComponent<BrirobexText>(15);
            builder.AddComponentParameter(16, "Size", FontSize.Md);
            builder.AddComponentParameter(17, "Responsive", true);
            builder.AddComponentParameter(18, "Class", "my-2");
            builder.AddAttribute(19, "ChildContent", (RenderFragment)(content => content.AddContent(20, Resource.NoCheckedInUsers)));
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<BrirobexText>(21);
        builder.AddComponentParameter(22, "Size", FontSize.Md);
        builder.AddComponentParameter(23, "Responsive", true);
        builder.AddComponentParameter(24, "Class", "my-2");
        builder.AddAttribute(25, "ChildContent", (RenderFragment)(content => content.AddContent(26, Resource.SelectWhoIsCheckingOut)));
        builder.CloseComponent();

        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "users");
        builder.AddAttribute(30, ScopeAttribute);
        // Every row reuses sequence numbers 31–36 and has no key, so the renderer matches rows by
        // position in the sorted list.
        foreach (var user in _users)
        {
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, ScopeAttribute);
            builder.OpenComponent<KioskCheckBox>(33);
            builder.AddComponentParameter(34, "Text", user.ToString());
            builder.AddComponentParameter(35, "IsChecked", user.IsSelectedToCheckOut);
            // Mutates the shared model in place; the re-render that follows recomputes the Next
            // button's Disabled state.
            builder.AddComponentParameter(36, "IsCheckedChanged",
                EventCallback.Factory.Create<bool>(this, value => { user.IsSelectedToCheckOut = value; }));
            builder.CloseComponent();
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    private void RenderFooterLeft(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KioskBackButton>(38);
        builder.CloseComponent();
    }

    private void RenderFooterRight(RenderTreeBuilder builder)
    {
        // With no users the right footer slot stays empty, so there is no Next button to press.
        if (!_users.Any())
        {
            return;
        }

        builder.OpenComponent<KioskFooterButton>(40);
        builder.AddComponentParameter(41, "Text", Resource.Next);
        builder.AddComponentParameter(42, "IconEnd", "icon-chevron-right");
        builder.AddComponentParameter(43, "Color", KioskButtonColor.Primary);
        builder.AddComponentParameter(44, "Disabled", !_users.Any(u => u.IsSelectedToCheckOut));
        builder.AddComponentParameter(45, "OnButtonClicked", EventCallback.Factory.Create<MouseEventArgs>(this, GetUsersAndShowConfirmationDialog));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        var result = await KioskService.GetCheckOutList(PropertyId.ToString(), AuthCode);
        // Sorting on "First Last" means a model with FirstName "Ann" and LastName "Zed" sorts as
        // "Ann Zed", ahead of "Bob Adams".
        _users = result.Content.Select(u => u.ToModel())
            .OrderBy(u => u.FirstName + " " + u.LastName)
            .ToList();
        _loadingUsers = false;
        await InvokeAsync(StateHasChanged);
    }

    private void GetUsersAndShowConfirmationDialog()
    {
        _usersToCheckOut = _users
            .Where(u => u.IsSelectedToCheckOut)
            .ToList();
        _isConfirmationDialogVisible = true;
    }

    private async Task CheckOutUsers()
    {
        var userIds = _usersToCheckOut
            .Select(u => u.UserId)
            .ToList();
        var areMultiplePeopleCheckingOut = userIds.Count > 1;
        // First() needs at least one selected user; the Next button is disabled until one is
        // ticked. Because the copy keeps the sorted order, this is the alphabetically first
        // selected name.
        var firstCheckedOutUserFullName = _usersToCheckOut
            .Select(u => u.FirstName + " " + u.LastName)
            .First();

        await KioskService.CreateCheckOut(PropertyId.ToString(), AuthCode, userIds);
        // Two selected users give areMultiplePeopleCheckingOut=True. The name is appended to the
        // query string as plain text.
        NavigationManager.NavigateTo($"/{KioskService.BaseUrl}/{PropertyId}/{AuthCode}/checkout/success?" +
                                     $"areMultiplePeopleCheckingOut={areMultiplePeopleCheckingOut}&" +
                                     $"firstCheckedOutUserFullName={firstCheckedOutUserFullName}");
    }
}
