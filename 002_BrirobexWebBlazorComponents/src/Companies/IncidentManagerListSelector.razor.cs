/*
 * Renders a searchable single-choice list of incident managers. A debounced search box narrows
 * SelectableUsers into FilteredUsers, and each filtered user appears as a toggle card with a
 * circular checkbox inside a radio group. Picking the user who is already selected clears the
 * choice, and toggles are reported through SelectedUserChanged. When users exist but none match
 * the search, a not-found panel with a search icon is shown.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Tables;
using Brirobex.WebBlazor.Components.Text;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Components.Companies;

public partial class IncidentManagerListSelector : ComponentBase
{
    /// <summary>
    /// Inline SVG path markup passed to each checkbox as its checked icon.
    /// </summary>
    private const string CheckedCircleIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.47 2 2 6.47 2 12s4.47 10 10 10 10-4.47 10-10S17.53 2 12 2z\"/>";

    /// <summary>
    /// Inline SVG path markup shown inside the not-found panel.
    /// </summary>
    private const string SearchIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>";

    private string? _searchText;

    /// <summary>
    /// All users available for selection, independent of search filtering.
    /// </summary>
    [Parameter]
    public List<IncidentManagerDto> SelectableUsers { get; set; } = new();

    /// <summary>
    /// Currently filtered users by search text
    /// </summary>
    private List<IncidentManagerDto> FilteredUsers { get; set; } = new();

    [Parameter]
    public EventCallback<List<IncidentManagerDto>> SelectableUsersChanged { get; set; }

    [Parameter]
    public IncidentManagerDto? SelectedUser { get; set; }

    [Parameter]
    public EventCallback<IncidentManagerDto> SelectedUserChanged { get; set; }

    [Parameter]
    public EventCallback OnClick { get; set; }

    /// <summary>
    /// Setting the text filters at once with a case-insensitive substring match on FullName, so
    /// "ann" matches "Joanne Smith". Blank or whitespace text shows all selectable users.
    /// </summary>
    private string? SearchText
    {
        get => _searchText;
        set
        {
            _searchText = value;

            FilteredUsers = !string.IsNullOrWhiteSpace(_searchText)
                ? SelectableUsers?.Where(u => u.FullName.ToLower().Contains(_searchText.ToLower())).ToList()
                : FilteredUsers = SelectableUsers;
        }
    }

    /// <summary>
    /// Choosing the current user again sets the selection to null; any other user replaces it. The
    /// change event is raised without awaiting.
    /// </summary>
    private void ToggleUserSelected(IncidentManagerDto newUser)
    {
        SelectedUser = SelectedUser != newUser ? newUser : null;

        SelectedUserChanged.InvokeAsync(SelectedUser);
    }

    /// <summary>
    /// Each parameter update shows the full SelectableUsers list again. The text held in
    /// _searchText is kept.
    /// </summary>
    protected override void OnParametersSet()
    {
        FilteredUsers = SelectableUsers;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexInput<string>>(0);
        // The debounce limits how often typing reaches the SearchText setter.
        builder.AddComponentParameter(1, "DebounceInterval", TextFieldConstants.RegularDebounceInterval);
        builder.AddComponentParameter(2, "Adornment", MudBlazor.Adornment.Start);
        builder.AddComponentParameter(3, "Icon", "icon-search-sm");
        builder.AddComponentParameter(4, "FullWidth", true);
        builder.AddComponentParameter(5, "Clearable", true);
        builder.AddComponentParameter(6, "Class", "mb-4");
        builder.AddComponentParameter(7, "Style", "margin-top: -6px");
        builder.AddComponentParameter(8, "Placeholder", Resource.Search);
        builder.AddComponentParameter(9, "Value", SearchText);
        builder.AddComponentParameter(10, "ValueChanged", EventCallback.Factory.Create<string>(this, value => SearchText = value));
        builder.CloseComponent();

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "container");

        // The radio group binds SelectedUser together with a ValueExpression, which Blazor input
        // components need. Its own ValueChanged sets SelectedUser without raising
        // SelectedUserChanged.
        builder.OpenComponent<InputRadioGroup<IncidentManagerDto>>(13);
        builder.AddComponentParameter(14, "Value", SelectedUser);
        builder.AddComponentParameter(15, "ValueChanged", EventCallback.Factory.Create<IncidentManagerDto>(this, value => SelectedUser = value));
        builder.AddComponentParameter(16, "ValueExpression", (Expression<Func<IncidentManagerDto?>>)(() => SelectedUser));
        builder.AddAttribute(17, "ChildContent", (RenderFragment)(listBuilder =>
        {
            // Every card reuses the same sequence numbers, which is how loops are written; no key
            // is set, so cards are matched by position.
            foreach (var user in FilteredUsers)
            {
                listBuilder.OpenComponent<BaseToggleCard>(18);
                listBuilder.AddComponentParameter(19, "CardClass", "py-3 px-4");
                listBuilder.AddComponentParameter(20, "CardStyle", "outline-width: thin;");
                // Both the card and its checkbox call ToggleUserSelected. StopPropagation is set
                // on the checkbox because it sits inside the toggling card.
                listBuilder.AddComponentParameter(21, "OnToggle", EventCallback.Factory.Create(this, () => ToggleUserSelected(user)));
                listBuilder.AddAttribute(22, "ChildContent", (RenderFragment)(cardBuilder =>
                {
                    cardBuilder.OpenElement(23, "div");
                    cardBuilder.AddAttribute(24, "class", "d-flex w100");

                    cardBuilder.OpenComponent<IncidentManagerListItem>(25);
                    cardBuilder.AddComponentParameter(26, "User", user);
                    cardBuilder.CloseComponent();

                    cardBuilder.OpenComponent<BrirobexCheckbox>(27);
                    cardBuilder.AddComponentParameter(28, "Circular", true);
                    cardBuilder.AddComponentParameter(29, "Size", Enums.CheckboxSize.Md);
                    // Checked is recomputed from the current selection on every render.
                    cardBuilder.AddComponentParameter(30, "Checked", user == SelectedUser);
                    cardBuilder.AddComponentParameter(31, "CheckedChanged", EventCallback.Factory.Create<bool>(this, () => ToggleUserSelected(user)));
                    cardBuilder.AddComponentParameter(32, "CheckedIcon", CheckedCircleIcon);
                    cardBuilder.AddComponentParameter(33, "StopPropagation", true);
                    cardBuilder.AddComponentParameter(34, "Class", "ml-auto");
                    cardBuilder.AddComponentParameter(35, "Style", "align-items: center;");
                    cardBuilder.CloseComponent();

                    cardBuilder.CloseElement();
                }));
                listBuilder.CloseComponent();
            }
        }));
        builder.CloseComponent();

        // The panel appears only when there are users but none match; an empty SelectableUsers
        // shows neither cards nor panel.
        if (SelectableUsers.Count != 0 && FilteredUsers.Count == 0)
        {
            builder.OpenComponent<TableEmptyState>(36);
            builder.AddComponentParameter(37, "Heading", Resource.NotFound);
            builder.AddAttribute(38, "Icon", (RenderFragment)(iconBuilder =>
            {
                iconBuilder.OpenComponent<IconCircle>(39);
                iconBuilder.AddComponentParameter(40, "Icon", SearchIcon);
                iconBuilder.AddComponentParameter(41, "Size", 100);
                iconBuilder.CloseComponent();
            }));
            builder.AddAttribute(42, "Message", (RenderFragment)(messageBuilder =>
            {
                messageBuilder.OpenComponent<BrirobexText>(43);
                messageBuilder.AddAttribute(44, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.AddContent(45, Resource.NoResultsMatchYourSearchTryChangingYourKeywords);
                }));
                messageBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        // Closes the container div opened before the radio group, so the not-found panel renders
        // inside it.
        builder.CloseElement();
    }
}
