/*
 * Renders a searchable multi-select of teams, with select-all always shown, inside a div styled by
 * Style. While Loading is set, a 56px skeleton replaces it. Available teams come from Teams. The
 * inner select reports each change as a list, which the SelectedTeams setter turns into a HashSet,
 * stores, and passes to the parent through SelectedTeamsChanged when it differs from the current
 * selection. The select is disabled whenever no teams are available.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Models.Teams;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Inputs.Select;

public class MultipleTeamSelector : ComponentBase
{
    /// <summary>
    /// Starts as an empty set, so ToList and SequenceEqual work before any selection is bound.
    /// </summary>
    IEnumerable<SelectableTeam> _selectedTeams = new HashSet<SelectableTeam>();
    List<SelectableTeam> _teams = new();

    [Parameter]
    public string Style { get; set; }

    [Parameter]
    public bool Loading { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    /// <summary>
    /// The resource string is read when the instance is created. A parent-supplied Label replaces
    /// it.
    /// </summary>
    [Parameter]
    public string Label { get; set; } = Resource.SelectTeam;

    [Parameter]
    public List<SelectableTeam> Teams
    {
        get => _teams;
        set
        {
            // An element-by-element equal list keeps the existing instance instead of adopting the
            // new one.
            if (value.SequenceEqual(_teams))
                return;

            _teams = value;
        }
    }

    [Parameter]
    public IEnumerable<SelectableTeam> SelectedTeams
    {
        get => _selectedTeams;
        set
        {
            if (value.SequenceEqual(_selectedTeams))
                return;

            // ToHashSet removes duplicate teams according to SelectableTeam equality.
            _selectedTeams = value.ToHashSet();
            // The parent receives the deduplicated set, and the returned task is not awaited.
            SelectedTeamsChanged.InvokeAsync(_selectedTeams);
        }
    }

    [Parameter]
    public EventCallback<IEnumerable<SelectableTeam>> SelectedTeamsChanged { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", Style);
        if (Loading)
        {
            builder.OpenComponent<MudSkeleton>(2);
            builder.AddComponentParameter(3, "SkeletonType", SkeletonType.Rectangle);
            builder.AddComponentParameter(4, "Animation", Animation.Wave);
            builder.AddComponentParameter(5, "Height", "56px");
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<BrirobexSelect<SelectableTeam>>(6);
            builder.AddComponentParameter(7, "Label", Label);
            builder.AddComponentParameter(8, "MultiSelect", true);
            builder.AddComponentParameter(9, "Placeholder", Resource.SelectTeam);
            builder.AddComponentParameter(10, "SelectAllText", Resource.SelectAll);
            builder.AddComponentParameter(11, "ShowSelectAll", true);
            builder.AddComponentParameter(12, "Items", _teams);
            builder.AddComponentParameter(13, "Searchable", true);
            // A new list is built on each render, so the inner select never shares the stored set.
            builder.AddComponentParameter(14, "SelectedItems", SelectedTeams.ToList());
            builder.AddComponentParameter(15, "SelectedItemsChanged",
                EventCallback.Factory.Create<List<SelectableTeam>>(this, (List<SelectableTeam> items) => { SelectedTeams = items; }));
            // Each team is shown by its Name.
            builder.AddComponentParameter(16, "ToStringFunc", new Func<SelectableTeam, string>(dto => dto.Name));
            // With zero teams the select is disabled even if Disabled is false.
            builder.AddComponentParameter(17, "Disabled", !Teams.Any() || Disabled);
            builder.CloseComponent();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Joins names with ", ". For example, ["North", "South"] becomes "North, South".
    /// </summary>
    string GetMultiSelectionText(List<string> selectedValues) => string.Join(", ", selectedValues);
}
