/*
 * Renders the given user's avatar as the activator of a dropdown whose content is a command menu.
 * This component owns the open state: clicking the wrapper opens it, the dropdown reports changes
 * through IsOpenChanged, and picking a menu item navigates and closes it. The menu shows the user
 * label with the company name, a profile link, admin-only company and billing links, and a logout
 * link, split by dividers.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dropdowns;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Profile;

public class ProfileInfo : ComponentBase
{
    #region Dependency Injection

    [Inject] private NavigationManager NavigationManager { get; set; } = default!;

    #endregion

    [Parameter] public UserProfileModel User { get; set; }
    [Parameter] public long? CompanyId { get; set; }
    [Parameter] public string CompanyName { get; set; }
    [Parameter] public bool IsCompanyAdmin { get; set; }
    [Parameter] public bool IsActiveCompanyOsi { get; set; }

    /// <summary>
    /// Passed to SimpleDropdown as IsOpen and written back by its callback, so the open state is a
    /// two-way binding held here.
    /// </summary>
    private bool _dropdownOpen;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "profile-info-main-content");
        // A click anywhere in the wrapper, the activator included, opens the dropdown. It closes
        // only through the dropdown's IsOpenChanged or through a menu choice.
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AvatarClicked));

        builder.OpenComponent<SimpleDropdown>(3);
        builder.AddComponentParameter(4, "TransformOrigin", DropdownTransformOrigin.TopRight);
        builder.AddComponentParameter(5, "IsOpen", _dropdownOpen);
        builder.AddComponentParameter(6, "IsOpenChanged",
            EventCallback.Factory.Create<bool>(this, value => _dropdownOpen = value));
        builder.AddAttribute(7, "Activator", (RenderFragment)(activator =>
        {
            activator.OpenComponent<UserProfileLabel>(8);
            activator.AddComponentParameter(9, "User", User);
            activator.AddComponentParameter(10, "ShowDetails", false);
            activator.AddComponentParameter(11, "DarkMode", true);
            activator.CloseComponent();
        }));
        builder.AddAttribute(12, "Content", (RenderFragment)(content =>
        {
            content.OpenComponent<CommandMenu>(13);
            content.AddComponentParameter(14, "Style", "margin-top: .5rem;");
            // The method group converts to a RenderFragment, so BuildMenu runs against the content
            // builder each time the menu renders.
            content.AddAttribute(15, "ChildContent", (RenderFragment)BuildMenu);
            content.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    private void BuildMenu(RenderTreeBuilder menu)
    {
        menu.OpenElement(0, "div");
        menu.AddAttribute(1, "style", "padding: .5rem .75rem;");
        menu.OpenComponent<UserProfileLabel>(2);
        menu.AddComponentParameter(3, "User", User);
        menu.AddComponentParameter(4, "ShowDetails", true);
        menu.AddComponentParameter(5, "CompanyName", CompanyName);
        menu.CloseComponent();
        menu.CloseElement();

        menu.OpenComponent<CommandMenuDivider>(6);
        menu.CloseComponent();

        // Each call site keeps its own fixed outer sequence (7, 9, 10, 12), so the diff can still
        // match the items when the admin-only ones are skipped.
        AddMenuItem(menu, 7, "settings?InternalTabRoute=Profile", "icon-user-01", Resource.NavProfile);

        if (IsCompanyAdmin)
        {
            menu.OpenComponent<CommandMenuDivider>(8);
            menu.CloseComponent();

            AddMenuItem(menu, 9, "settings?InternalTabRoute=Company", "icon-settings-01", Resource.CompanySettings);

            // Billing appears only for admins whose active company is not flagged
            // IsActiveCompanyOsi. Non-admins see only the profile and logout items.
            if (!IsActiveCompanyOsi)
            {
                AddMenuItem(menu, 10, "settings?InternalTabRoute=Billing", "icon-currency-dollar-circle", Resource.NavBilling);
            }
        }

        menu.OpenComponent<CommandMenuDivider>(11);
        menu.CloseComponent();

        AddMenuItem(menu, 12, PageUrls.Logout(), "icon-log-out-01", Resource.NavProfileLogOff);
    }

    private void AddMenuItem(RenderTreeBuilder menu, int sequence, string page, string icon, string text)
    {
        // A region gives each item its own sequence space, so the inner numbers 0 to 4 can repeat
        // across items.
        menu.OpenRegion(sequence);
        menu.OpenComponent<CommandMenuItem>(0);
        // The lambda captures page, so each item navigates to its own URL.
        menu.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigateTo(page)));
        menu.AddComponentParameter(2, "Icon", icon);
        menu.AddAttribute(3, "ChildContent", (RenderFragment)(item =>
        {
            item.AddContent(4, text);
        }));
        menu.CloseComponent();
        menu.CloseRegion();
    }

    private void AvatarClicked()
    {
        _dropdownOpen = true;
    }

    private void NavigateTo(string page)
    {
        NavigationManager.NavigateTo(page);
        _dropdownOpen = false;
    }
}
