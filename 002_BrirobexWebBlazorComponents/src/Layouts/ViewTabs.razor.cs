/*
 * Keeps an ordered list of ViewTab objects, added and removed through AddTab and RemoveTab, each
 * of which requests a re-render. ActiveTab holds the current tab; setting it raises
 * ActiveTabChanged, while QuietlyActivatePage changes it silently. With two or more tabs it
 * renders OpTabButton buttons, an optional divider and, when Responsive is set, a BrirobexSelect
 * dropdown. Child content is always rendered, inside a cascading value of this instance.
 */
using System.ComponentModel.DataAnnotations;
using MudBlazor.Utilities;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;

namespace Brirobex.WebBlazor.Components.Layouts;

public class ViewTabs : ComponentBase
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public EventCallback ActiveTabChanged { get; set; }

    [Parameter]
    public bool SetFirstTabByDefault { get; set; } = true;

    [Parameter]
    public bool Responsive { get; set; } = true;

    [Parameter]
    public string? Class { get; set; }

    [Parameter]
    public string? Style { get; set; }

    [Parameter]
    public bool ShowDivider { get; set; }

    [Parameter]
    public string? MobileClass { get; set; }

    [Parameter]
    public bool Vertical { get; set; }

    [Parameter]
    public TabVariant Variant { get; set; }

    [Parameter]
    public TabSize Size { get; set; }
    
    [Parameter]
    public bool FullWidthTabs { get; set; }
    
    /// <summary>
    /// Registration order is the order of the buttons and the order ActivateNext follows.
    /// </summary>
    private readonly List<ViewTab> _tabs = new ();

    private ViewTab _activeTab;
    public ViewTab ActiveTab
    {
        get => _activeTab;
        // Raises ActiveTabChanged without awaiting it and without a value, even when the tab is
        // unchanged.
        set
        {
            _activeTab = value;
            ActiveTabChanged.InvokeAsync();
        }
    }

    /// <summary>
    /// Also true when no tabs exist, since a null ActiveTab equals LastOrDefault's null. This keeps
    /// ActivateNext from indexing an empty list.
    /// </summary>
    public bool OnLastTab => ActiveTab == _tabs.LastOrDefault();

    public void ActivateNext()
    {
        if (OnLastTab) return;

        // If no tab is active yet, IndexOf returns -1 and the first tab (index 0) is chosen. With
        // three tabs and index 1 active, it moves to index 2.
        var activeIndex = _tabs.IndexOf(ActiveTab);
        var nextTab = _tabs[activeIndex + 1];
        ActivatePage(nextTab);
        // The re-render is requested through InvokeAsync, so it runs on the renderer's context
        // even when ActivateNext is called from outside it.
        InvokeAsync(StateHasChanged);
    }

    public void ActivatePage(ViewTab tab)
    {
        ActiveTab = tab;
    }

    /// <summary>
    /// Skips ActiveTabChanged and requests no re-render, so the caller must refresh if the change
    /// should show.
    /// </summary>
    public void QuietlyActivatePage(ViewTab tab)
    {
        _activeTab = tab;
    }

    internal void AddTab(ViewTab tab)
    {
        _tabs.Add(tab);
        // The first tab becomes active when SetFirstTabByDefault is set. Any tab flagged
        // IsInitialTab takes over, so the last such tab registered wins.
        if ((_tabs.Count == 1 && SetFirstTabByDefault) || tab.IsInitialTab)
        {
            ActiveTab = tab;
        }
        InvokeAsync(StateHasChanged);
    }

    internal void RemoveTab(ViewTab tab)
    {
        _tabs.Remove(tab);
        InvokeAsync(StateHasChanged);
    }

    private string GetTabsClass()
    {
        var builder = new CssBuilder("tabs");
        builder.AddClass("is-vertical", Vertical);
        builder.AddClass("is-full-width", FullWidthTabs);

        return builder.Build();
    }

    private string GetDesktopTabsClass()
    {
        var builder = new CssBuilder("desktop-tabs-navigation");
        builder.AddClass("is-vertical", Vertical);
        builder.AddClass("is-responsive", Responsive);
        builder.AddClass(Size.CssClass());
        builder.AddClass(Variant.CssClass());
        builder.AddClass(Class);

        return builder.Build();
    }

    private string GetMobileTabsClass()
    {
        var builder = new CssBuilder("mobile-tabs-navigation");
        // Class carries over to mobile only when MobileClass is blank; a non-blank MobileClass
        // replaces it.
        builder.AddClass(Class, string.IsNullOrWhiteSpace(MobileClass));
        builder.AddClass(MobileClass);

        return builder.Build();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", GetTabsClass());
        
        // Desktop version
        if (_tabs.Count > 1)
        {
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", GetDesktopTabsClass());
            __builder.AddAttribute(5, "style", Style);
            foreach (var tab in _tabs)
            {
                __builder.OpenComponent<OpTabButton>(7);
                __builder.AddComponentParameter(8, "Text", tab.Name);
                __builder.AddComponentParameter(9, "Active", ActiveTab == tab);
                __builder.AddComponentParameter(10, "Disabled", tab.Disabled);
                // Each lambda captures its own tab, so a click activates the tab that button
                // shows.
                __builder.AddComponentParameter(11, "OnClick", EventCallback.Factory.Create(this, () => ActivatePage(tab)));
                // Styles
                __builder.AddComponentParameter(12, "Variant", Variant);
                __builder.AddComponentParameter(13, "Size", Size);
                // Vertical tabs are always full width and left aligned, whatever FullWidthTabs
                // says.
                __builder.AddComponentParameter(14, "FullWidth", (FullWidthTabs || Vertical));
                __builder.AddComponentParameter(15, "LeftAligned", Vertical);
                // A null BadgeContent gives null text, which hides the badge regardless of
                // IsBadgeVisible.
                __builder.AddComponentParameter(16, "BadgeText", tab.BadgeContent?.ToString());
                __builder.AddComponentParameter(17, "BadgeVisible", tab.IsBadgeVisible);
            
                __builder.CloseComponent();
            }
            __builder.CloseElement();

            if (ShowDivider)
            {
                __builder.OpenComponent<MudDivider>(18);
                __builder.AddComponentParameter(19, "Style", "background-color: black");
                __builder.CloseComponent();
            }

            // Mobile version
            if (Responsive)
            {
                __builder.OpenElement(20, "div");
                __builder.AddAttribute(21, "class", GetMobileTabsClass());
                {
                    __builder.OpenComponent<Inputs.Select.BrirobexSelect<ViewTab>>(23);
                    __builder.AddComponentParameter(24, "Items", _tabs);
                    __builder.AddComponentParameter(25, "SelectedItem", ActiveTab);
                    __builder.AddComponentParameter(26, "SelectedItemChanged", EventCallback.Factory.Create<ViewTab>(this, ActivatePage));
                    __builder.AddComponentParameter(27, "ToStringFunc", (Func<ViewTab, string>)((tab) => tab.Name));
                    // The dropdown uses the same names and disabled flags as the buttons. Choosing
                    // an item goes through ActivatePage, so it also raises ActiveTabChanged.
                    __builder.AddComponentParameter(28, "DisabledFunc", (Func<ViewTab, bool>)((tab) => tab.Disabled));
                    __builder.CloseComponent();
                }

                __builder.CloseElement();
            }
        }
        // The cascading value sits outside the tab-count check, so child content renders even with
        // zero or one tab.
        __builder.OpenComponent<CascadingValue<ViewTabs>>(29);
        __builder.AddComponentParameter(30, "Value", this);
        __builder.AddComponentParameter(31, "ChildContent", (RenderFragment)((__builder2) => {
            __builder2.AddContent(32, ChildContent);
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
