/*
 * Renders a searchable multi-select of PropertyTextDto items, with each chosen property shown
 * below it as a card that has a delete button. The dropdown edits a private working list,
 * _selectedProperties, through its SelectedItems binding. The bound SelectedPropertiesList, and so
 * the cards, are refreshed from that list only when the dropdown closes or a card's delete button
 * is clicked; both paths go through UpdateSelectedPropertiesList. That method sends a fresh copy
 * to the parent through SelectedPropertiesListChanged, so picks made while the dropdown is open
 * appear as cards only after it closes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Properties;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Inputs.Select;

public class MultiplePropertySearch : ComponentBase
{
    /// <summary>
    /// Added as a bare attribute to the plain elements this component emits, so that stylesheet
    /// rules scoped to this attribute match them. The select, text, card and button components are
    /// not given it.
    /// </summary>
    private const string ScopeAttribute = "b-7isupjndtr";

    [Parameter]
    public bool ShowSelectAll { get; set; } = true;

    [Parameter]
    public bool Loading { get; set; }
    [Parameter]
    public bool Disabled { get; set; }
    [Parameter]
    public string? SelectorStyle { get; set; }
    [Parameter]
    public List<PropertyTextDto> Properties { get; set; } = new();
    [Parameter]
    public Func<string, Task<List<PropertyTextDto>>>? GetServerData { get; set; }
    [Parameter]
    public List<PropertyTextDto> SelectedPropertiesList { get; set; } = new();
    [Parameter]
    public EventCallback<List<PropertyTextDto>> SelectedPropertiesListChanged { get; set; }

    /// <summary>
    /// Working selection bound to the select's SelectedItems. It starts empty whatever
    /// SelectedPropertiesList holds, and each list the select reports through SelectedItemsChanged
    /// replaces it.
    /// </summary>
    private List<PropertyTextDto> _selectedProperties = new List<PropertyTextDto>();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", SelectorStyle);
        builder.AddAttribute(2, ScopeAttribute);
        // While loading, a 56px wave skeleton stands in for the select only; the card list below
        // still renders from SelectedPropertiesList.
        if (Loading)
        {
            builder.OpenComponent<MudBlazor.MudSkeleton>(3);
            builder.AddComponentParameter(4, "SkeletonType", MudBlazor.SkeletonType.Rectangle);
            builder.AddComponentParameter(5, "Animation", MudBlazor.Animation.Wave);
            builder.AddComponentParameter(6, "Height", "56px");
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<BrirobexSelect<PropertyTextDto>>(7);
            builder.AddComponentParameter(8, "Placeholder", Resource.SearchYourProperties);
            builder.AddComponentParameter(9, "Items", Properties);
            // Closing the dropdown is what publishes the selection: OnDropdownClosed copies the
            // working list into SelectedPropertiesList and raises the change callback.
            builder.AddComponentParameter(10, "DropdownClosed", EventCallback.Factory.Create<string>(this, OnDropdownClosed));
            builder.AddComponentParameter(11, "MultiSelect", true);
            builder.AddComponentParameter(12, "Clearable", false);
            builder.AddComponentParameter(13, "ShowCount", true);
            builder.AddComponentParameter(14, "SelectAllText", Resource.SelectAll);
            builder.AddComponentParameter(15, "ShowSelectAll", ShowSelectAll);
            // Each property is turned into text by its Name wherever the select needs a string for
            // it.
            builder.AddComponentParameter(16, "ToStringFunc", new Func<PropertyTextDto, string>(dto => dto.Name));
            builder.AddComponentParameter(17, "GetServerData", GetServerData);
            builder.AddComponentParameter(18, "Searchable", true);
            builder.AddComponentParameter(19, "Disabled", Disabled);
            builder.AddComponentParameter(20, "Icon", "icon-search-sm");
            builder.AddComponentParameter(21, "MenuClass", "no-border");
            builder.AddComponentParameter(22, "HasDividers", true);
            builder.AddComponentParameter(23, "SelectedItems", _selectedProperties);
            // The select's new selection replaces the working list. Because the callback has this
            // component as receiver, the component re-renders afterwards, but the cards still
            // follow SelectedPropertiesList until the next publish.
            builder.AddComponentParameter(24, "SelectedItemsChanged",
                EventCallback.Factory.Create<List<PropertyTextDto>>(this, value => { _selectedProperties = value; }));
            // Template for each dropdown row: the property's Name in medium-weight gray-900 text
            // above its Address in smaller gray-600 text.
            builder.AddAttribute(25, "ChildContent", (RenderFragment<PropertyTextDto>)(context => item =>
            {
                item.OpenElement(26, "div");
                item.AddAttribute(27, "class", "d-flex align-center gap-2");
                item.AddAttribute(28, ScopeAttribute);
                item.OpenElement(29, "div");
                item.AddAttribute(30, ScopeAttribute);
                item.OpenComponent<BrirobexText>(31);
                item.AddComponentParameter(32, "Size", FontSize.Md);
                item.AddComponentParameter(33, "Color", (FontColor?)FontColor.Gray900);
                item.AddComponentParameter(34, "Weight", FontWeight.Medium);
                item.AddAttribute(35, "ChildContent", (RenderFragment)(text => text.AddContent(36, context.Name)));
                item.CloseComponent();
                item.AddMarkupContent(37, "\r\n                        ");
                item.OpenComponent<BrirobexText>(38);
                item.AddComponentParameter(39, "Size", FontSize.Sm);
                item.AddComponentParameter(40, "Color", (FontColor?)FontColor.Gray600);
                item.AddAttribute(41, "ChildContent", (RenderFragment)(text => text.AddContent(42, context.Address)));
                item.CloseComponent();
                item.CloseElement();
                item.CloseElement();
            }));
            builder.CloseComponent();
        }
        // Cards render only when the bound list is non-empty, so an empty selection leaves out the
        // wrapper div and its top margin.
        if (SelectedPropertiesList.Count != 0)
        {
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "mt-6 d-flex flex-column gap-4");
            builder.AddAttribute(45, ScopeAttribute);
            // prop is a fresh variable on each iteration, so every card's text and delete handler
            // refer to their own property.
            foreach (var prop in SelectedPropertiesList)
            {
                builder.OpenComponent<Card>(46);
                builder.AddComponentParameter(47, "Style", "border: 1px solid var(--gray-200)");
                builder.AddComponentParameter(48, "HasContentPadding", false);
                builder.AddComponentParameter(49, "Class", "px-4 py-3");
                builder.AddComponentParameter(50, "HasShadow", false);
                builder.AddAttribute(51, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenElement(52, "div");
                    card.AddAttribute(53, "class", "d-flex align-center gap-2");
                    card.AddAttribute(54, ScopeAttribute);
                    card.OpenElement(55, "div");
                    card.AddAttribute(56, "class", "flex-auto");
                    card.AddAttribute(57, ScopeAttribute);
                    card.OpenComponent<BrirobexText>(58);
                    card.AddComponentParameter(59, "Size", FontSize.Md);
                    card.AddComponentParameter(60, "Color", (FontColor?)FontColor.Gray900);
                    card.AddComponentParameter(61, "Weight", FontWeight.Medium);
                    card.AddAttribute(62, "ChildContent", (RenderFragment)(text => text.AddContent(63, prop.Name)));
                    card.CloseComponent();
                    card.AddMarkupContent(64, "\r\n                            ");
                    card.OpenComponent<BrirobexText>(65);
                    card.AddComponentParameter(66, "Size", FontSize.Sm);
                    card.AddComponentParameter(67, "Color", (FontColor?)FontColor.Gray600);
                    card.AddAttribute(68, "ChildContent", (RenderFragment)(text => text.AddContent(69, prop.Address)));
                    card.CloseComponent();
                    card.CloseElement();
                    card.AddMarkupContent(70, "\r\n                        ");
                    card.OpenComponent<BrirobexIconButton>(71);
                    card.AddComponentParameter(72, "Icon", "icon-trash-01");
                    card.AddComponentParameter(73, "Size", ButtonSize.Lg);
                    card.AddComponentParameter(74, "Type", ButtonType.SecondaryDestructiveBorderless);
                    // Deleting removes the property from the working list and publishes at once,
                    // without waiting for the dropdown to close.
                    card.AddComponentParameter(75, "OnClick", EventCallback.Factory.Create(this, () => OnDeleteButtonClicked(prop)));
                    card.CloseComponent();
                    card.CloseElement();
                }));
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    private string GetMultiSelectionText(List<string> selectedValues)
    {
        return string.Join(", ", selectedValues);
    }

    /// <summary>
    /// List.Remove drops only the first entry equal to prop and changes nothing when none matches;
    /// the publish step runs either way.
    /// </summary>
    private void OnDeleteButtonClicked(PropertyTextDto prop)
    {
        _selectedProperties.Remove(prop);
        UpdateSelectedPropertiesList();
    }

    private void OnDropdownClosed()
    {
        UpdateSelectedPropertiesList();
    }

    /// <summary>
    /// ToList gives SelectedPropertiesList its own copy, so later edits to the working list by the
    /// select or by a delete leave the list the parent received untouched until the next publish.
    /// The callback is started without awaiting its task, so this method returns before the
    /// parent's handler finishes.
    /// </summary>
    private void UpdateSelectedPropertiesList()
    {
        SelectedPropertiesList = _selectedProperties.ToList();
        SelectedPropertiesListChanged.InvokeAsync(SelectedPropertiesList);
    }
}
