/*
 * Shows a list of items as selectable tabs. It renders a row of buttons under a desktop class and
 * a BrirobexSelect dropdown under a mobile class. Both controls set the same SelectedItem through
 * SelectItem, whose setter raises SelectedItemChanged. Buttons mark the selected item as active by
 * default equality, and LoadingFunc can show a spinner in any tab. With one item or none, only an
 * empty outer div is rendered.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Layouts;

public partial class TabSelect<T> : ComponentBase
{
    [Parameter]
    public List<T> Items { get; set; } = new();

    [Parameter]
    public EventCallback SelectedItemChanged { get; set; }

    [Parameter]
    public string? Class { get; set; }

    [Parameter]
    public string? Style { get; set; }

    [Parameter]
    public string? MobileClass { get; set; }

    [Parameter]
    public bool Vertical { get; set; }

    [Parameter]
    public TabVariant Variant { get; set; }

    /// <summary>
    /// Gives each tab's label. It is called for every item without a null check, so it must be set
    /// whenever there are two or more items.
    /// </summary>
    [Parameter]
    public Func<T, string> ToStringFunc { get; set; }

    /// <summary>
    /// Optional; returning true for an item adds a spinner before its label.
    /// </summary>
    [Parameter]
    public Func<T, bool> LoadingFunc { get; set; }

    private T _selectedItem;
    public T SelectedItem
    {
        get => _selectedItem;
        // Setting the property, even to the same value, raises SelectedItemChanged without
        // awaiting it. The callback carries no value, so listeners read SelectedItem.
        set
        {
            _selectedItem = value;
            SelectedItemChanged.InvokeAsync();
        }
    }

    public void SelectItem(T item)
    {
        SelectedItem = item;
    }

    #region Styles

    private string GetTabsClass()
    {
        var builder = new CssBuilder("tabs")
            .AddClass("is-vertical", Vertical);

        return builder.Build();
    }

    private string GetDesktopTabsClass()
    {
        var builder = new CssBuilder("desktop-tabs-navigation")
            .AddClass("is-vertical", Vertical)
            .AddClass(Class);

        return builder.Build();
    }

    /// <summary>
    /// Class is reused on mobile only when MobileClass is blank. Class "a" with no MobileClass
    /// yields mobile-tabs-navigation plus a, while MobileClass "m" yields mobile-tabs-navigation
    /// plus m and drops a.
    /// </summary>
    private string GetMobileTabsClass()
    {
        var builder = new CssBuilder("mobile-tabs-navigation")
            .AddClass(Class, string.IsNullOrWhiteSpace(MobileClass))
            .AddClass(MobileClass);

        return builder.Build();
    }

    /// <summary>
    /// The tab showing the selected item gets "is-active" on top of the variant's classes.
    /// </summary>
    private string GetTabClass(T item)
    {
        var builder = new CssBuilder("tab")
            .AddClass(Variant.CssClass())
            .AddClass("is-active", EqualityComparer<T>.Default.Equals(item, SelectedItem));

        return builder.Build();
    }

    #endregion

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", GetTabsClass());
        
        // Desktop version
        if (Items.Count > 1)
        {
            // Both navigations appear only for more than one item, so a single item shows no tabs
            // at all.
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", GetDesktopTabsClass());
            __builder.AddAttribute(5, "style", Style);
            foreach (var item in Items)
            {
                __builder.OpenElement(7, "button");
                __builder.AddAttribute(8, "class", GetTabClass(item));
                // Each lambda captures its own loop item, so a click selects the item that button
                // shows.
                __builder.AddAttribute(9, "onclick", EventCallback.Factory.Create(this, () => SelectItem 
                    (item)));
                __builder.AddAttribute(10, "type", "button");
                if (LoadingFunc?.Invoke(item) ?? false)
                {
                    __builder.OpenComponent<CssLoadingSpinner>(12);
                    __builder.AddComponentParameter(13, "Size", FontSize.Micro);
                    __builder.AddComponentParameter(14, "Color", "var(--web-gray-500)");
                    __builder.CloseComponent();
                }
                
                __builder.AddContent(15, ToStringFunc.Invoke(item));
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(16, "\r\n        ");
            
            // Mobile version
            __builder.OpenElement(17, "div");
            __builder.AddAttribute(18, "class", GetMobileTabsClass());
            {
                __builder.OpenComponent<Inputs.Select.BrirobexSelect<T>>(20);
                __builder.AddComponentParameter(21, "Items", Items);
                // The dropdown gets the current SelectedItem on each render and reports changes
                // through SelectItem, which keeps it in step with the buttons.
                __builder.AddComponentParameter(22, "SelectedItem", SelectedItem);
                __builder.AddComponentParameter(23, "SelectedItemChanged", EventCallback.Factory.Create<T>(this, SelectItem));
                __builder.AddComponentParameter(24, "ToStringFunc", ToStringFunc);
                __builder.CloseComponent();
            }

            __builder.CloseElement();
        }

        __builder.CloseElement();
    }
}
