/*
 * Renders a side navigation drawer. It shows a loading placeholder until user information is
 * present, then a logo, a company switcher when there is more than one company, and one expandable
 * nav item per entry of the menu content. The menu content comes from NavMenuService on
 * initialization, on OnUserChanged and whenever the service raises NavMenuChanged. The drawer's
 * open state in _drawerOpen is written back by the drawer itself, flipped by ToggleDrawer and
 * forced open by large-breakpoint viewport notifications. Viewport subscription starts after the
 * first render and ends in DisposeAsync, and _selectedNavGroup lets at most one nav item render as
 * expanded.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Resources;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Components.Nav;

#pragma warning disable CS1591

public partial class SideBar : ComponentBase, IBrowserViewportObserver, IAsyncDisposable
{
    /// <summary>
    /// Builds the drawer from the fields on each render, so any change to UserInfo, _navContent,
    /// _selectedNavGroup or _drawerOpen shows only after a re-render. The footer with the widget,
    /// the optional stop-acting button and the version is built whether or not user information has
    /// arrived.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");

        __builder.AddAttribute(1, "class", "noprint");

        __builder.AddAttribute(2, "b-t4utljcxw0");



        __builder.OpenComponent<global::MudBlazor.MudDrawer>(3);

        // Lg is the breakpoint passed to the drawer, and it matches the lowest breakpoint at which
        // ScreenSizeChanged forces the drawer open.
        __builder.AddComponentParameter(4, "Breakpoint", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Breakpoint.Lg));

        __builder.AddComponentParameter(5, "ClipMode", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.DrawerClipMode.Always));

        __builder.AddComponentParameter(6, "Style", (object)"background-color: var(--web-harvest-midnight-500)");

        __builder.AddComponentParameter(7, "Elevation", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(0));

        __builder.AddComponentParameter(8, "Open", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(_drawerOpen));

        // Two-way binding: when the drawer opens or closes itself, the new value is stored back
        // into _drawerOpen, so the next render passes the same state in through Open.
        __builder.AddComponentParameter(9, "OpenChanged", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Boolean>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => _drawerOpen = __value, _drawerOpen))));

        __builder.AddAttribute(10, "ChildContent", (RenderFragment)((__builder2) => {
            __builder2.OpenComponent<global::MudBlazor.MudNavMenu>(11);
            __builder2.AddAttribute(12, "ChildContent", (RenderFragment)((__builder3) => {
                // UserInfo stays null until it is supplied or OnUserChanged sets it, and until
                // then only the loading placeholder is shown in the menu.
                if (UserInfo == null)
                {
                    __builder3.OpenComponent<global::Brirobex.WebBlazor.Components.Nav.NavMenuLoading>(13);
                    __builder3.CloseComponent();
                }
                else
                {
                    __builder3.OpenElement(14, "div");
                    __builder3.AddAttribute(15, "class", "d-flex flex-column px-4");
                    __builder3.AddAttribute(16, "b-t4utljcxw0");
                    __builder3.OpenElement(17, "div");
                    __builder3.AddAttribute(18, "class", "d-none d-lg-flex justify-start pt-4");
                    __builder3.AddAttribute(19, "b-t4utljcxw0");
                    __builder3.OpenComponent<global::Brirobex.WebBlazor.Components.Brand.LinkLogo>(20);
                    __builder3.AddComponentParameter(21, "Height", (object)"40px");
                    __builder3.AddComponentParameter(22, "Style", (object)"margin: 15px 10px");
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    // A single company leaves nothing to switch to, so the switcher and its
                    // divider appear only from two companies up.
                    if (UserInfo.Companies.Count > 1)
                    {
                        __builder3.OpenElement(23, "div");
                        __builder3.AddAttribute(24, "class", "d-flex flex-column pt-4 pt-lg-3");
                        __builder3.AddAttribute(25, "b-t4utljcxw0");
                        __builder3.OpenComponent<global::Brirobex.WebBlazor.Components.Profile.ActiveCompanySwitcher>(26);
                        __builder3.AddComponentParameter(27, "Companies", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(UserInfo.Companies));
                        __builder3.AddComponentParameter(28, "ActiveCompany", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(UserInfo.ActiveCompany));
                        __builder3.CloseComponent();
                        __builder3.CloseElement();
                        __builder3.AddMarkupContent(29, "\r\n                        <hr class=\"divider d-none d-lg-flex my-3\" b-t4utljcxw0>");
                    }
                    __builder3.CloseElement();
                    // _navContent is only set where user information exists, so it can still be
                    // null here right after OnUserChanged receives a null user.
                    if (_navContent != null)
                    {
                        foreach (AbstractNavItem item in _navContent.NavItems)
                        {
                            __builder3.OpenComponent<global::Brirobex.WebBlazor.Components.Nav.SideBarNavItem>(30);
                            // An item is expanded only when it is the one held in
                            // _selectedNavGroup, so the menu opens one group at a time.
                            __builder3.AddComponentParameter(31, "IsExpanded", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(_selectedNavGroup == item));
                            // Each callback captures its own loop item, so NavItemExpandedChanged
                            // learns which item raised the change.
                            __builder3.AddComponentParameter(32, "IsExpandedChanged", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Boolean>(this, new Action<bool>((global::System.Boolean val) => NavItemExpandedChanged(val, item)))));
                            __builder3.AddComponentParameter(33, "AbstractItem", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(item));
                            __builder3.CloseComponent();
                        }
                    }
                }
            }));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(34, "\r\n        ");
            __builder2.OpenElement(35, "div");
            __builder2.AddAttribute(36, "class", "sidebar-footer d-flex flex-column px-4");
            __builder2.AddAttribute(37, "b-t4utljcxw0");
            __builder2.OpenComponent<global::Brirobex.WebBlazor.Components.Nav.Widgets.WidgetBox>(38);
            // Without nav content the widget box still renders but receives WidgetType.None.
            __builder2.AddComponentParameter(39, "Widget", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(_navContent?.WidgetType ?? global::Brirobex.WebBlazor.Components.Nav.Widgets.WidgetBox.WidgetType.None));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(40, "\r\n            ");
            __builder2.OpenElement(41, "div");
            __builder2.AddAttribute(42, "class", "d-flex flex-column-reverse justify-space-between mr-2");
            __builder2.AddAttribute(43, "style", "margin-left: 80px; min-height: 80px; /* Gap for hubspot chat */");
            __builder2.AddAttribute(44, "b-t4utljcxw0");
            // The property pattern is false for a null UserInfo, so the button needs both loaded
            // user information and an active ghosting session.
            if (UserInfo is { IsGhosting: true })
            {
                __builder2.OpenComponent<global::MudBlazor.MudButton>(45);
                __builder2.AddComponentParameter(46, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Color.Warning));
                __builder2.AddComponentParameter(47, "Variant", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Variant.Filled));
                __builder2.AddComponentParameter(48, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Size.Small));
                __builder2.AddComponentParameter(49, "StartIcon", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck("icon-log-out-02"));
                // Passing null to SetUserToAccess is how the button ends acting as another user.
                __builder2.AddComponentParameter(50, "OnClick", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, (global::System.Threading.Tasks.Task (global::Microsoft.AspNetCore.Components.Web.MouseEventArgs _) => UserService.SetUserToAccess(null)))));
                __builder2.AddAttribute(51, "ChildContent", (RenderFragment)((__builder3) => {
                    // The resource text is a format string whose first placeholder gets the user's
                    // full name.
                    __builder3.AddContent(52, global::System.String.Format(Resource.StopActingAs, (object)(global::Portable.Dtos.Extensions.BasicUserProfileDtoExtensions.FullName((global::Portable.Dtos.User.BasicUserProfileDto)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(UserInfo)))));
                }));
                __builder2.CloseComponent();
            }
            __builder2.CloseElement();
            __builder2.CloseElement();


            // The placeholder chat bubble is shown in every environment except Test and
            // Production.
            if (Settings.Environment is not (Portable.Dtos.Enums.EnvironmentType.Test or Portable.Dtos.Enums.EnvironmentType.Production))
            {
                __builder2.AddMarkupContent(53, "<div class=\"fake-chat-container\" b-t4utljcxw0><div class=\"fake-chat-circle\" b-t4utljcxw0>Chat</div></div>");
            }

            __builder2.OpenElement(54, "div");
            __builder2.AddAttribute(55, "class", "d-flex justify-end ma-2");
            __builder2.AddAttribute(56, "b-t4utljcxw0");
            __builder2.OpenComponent<global::Brirobex.WebBlazor.Components.Legal.Version>(57);
            __builder2.CloseComponent();
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
    }
    /// <summary>
    /// A fresh identifier per component instance, so the viewport service can tell this sidebar
    /// apart from other observers.
    /// </summary>
    Guid IBrowserViewportObserver.Id { get; } = Guid.NewGuid();

    /// <summary>
    /// ScreenSizeChanged is async void and is not awaited, so this method still re-renders through
    /// InvokeAsync, on the component's dispatcher, whatever breakpoint arrived.
    /// </summary>
    Task IBrowserViewportObserver.NotifyBrowserViewportChangeAsync(BrowserViewportEventArgs browserViewportEventArgs)
    {
        ScreenSizeChanged(browserViewportEventArgs.Breakpoint);
        return InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Removes this instance from the viewport service so it gets no breakpoint notifications after
    /// disposal.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        await BrowserViewportService.UnsubscribeAsync(this);
    }

    /// <summary>
    /// Builds the menu only if user information is already present. Otherwise the menu waits for
    /// OnUserChanged or a NavMenuChanged event.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        if (UserInfo != null)
        {
            _navContent = NavMenuService.GetSideBarContent(UserInfo);
        }
        // Removing the handler before adding it keeps a single subscription, even if
        // initialization runs again on the same instance, so one NavMenuChanged event triggers one
        // rebuild.
        NavMenuService.NavMenuChanged -= UpdateNavContent;
        NavMenuService.NavMenuChanged += UpdateNavContent;
    }

    /// <summary>
    /// Subscribes on the first render only, so later renders do not register the observer a second
    /// time.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await BrowserViewportService.SubscribeAsync(this, true);
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    /// <summary>
    /// Flips the drawer state and re-renders through InvokeAsync, so callers outside the
    /// component's dispatcher can use it too.
    /// </summary>
    public async Task ToggleDrawer()
    {
        _drawerOpen = !_drawerOpen;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Handler for NavMenuChanged that rebuilds the menu content for the current UserInfo and
    /// re-renders.
    /// </summary>
    private void UpdateNavContent(object sender, EventArgs e)
    {
        _navContent = NavMenuService.GetSideBarContent(UserInfo);
        StateHasChanged();
    }

    /// <summary>
    /// Runs as fire-and-forget from NotifyBrowserViewportChangeAsync, so its re-render may come
    /// after the caller's own.
    /// </summary>
    private async void ScreenSizeChanged(Breakpoint breakpoint)
    {
        // Wide screens (Lg and up: the viewport service reports the actual breakpoint) only force the
        // drawer open. Narrower breakpoints leave the current state alone, so a drawer the user
        // opened stays open until closed.
        if (breakpoint is Breakpoint.Lg or Breakpoint.Xl or Breakpoint.Xxl)
        {
            _drawerOpen = true;
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// Replaces the user and rebuilds the menu from the new value. _selectedNavGroup is kept, so a
    /// group stays expanded only if the same item object is still in the new content.
    /// </summary>
    public void OnUserChanged(UserInfoDto userInfo)
    {
        UserInfo = userInfo;
        _navContent = NavMenuService.GetSideBarContent(userInfo);
        StateHasChanged();
    }

    /// <summary>
    /// Tracks the single expanded group. Expanding an item makes it the selection, and collapsing
    /// clears the selection only when the collapsing item is the selected one. For example, if B is
    /// expanded and A then reports a collapse, B stays selected, because A is not the current
    /// selection.
    /// </summary>
    private void NavItemExpandedChanged(bool isExpanded, AbstractNavItem item)
    {
        if (isExpanded)
        {
            _selectedNavGroup = item;
        }
        else
        {
            if (_selectedNavGroup == item)
            {
                _selectedNavGroup = null;
            }
        }
    }
}

#pragma warning restore CS1591
