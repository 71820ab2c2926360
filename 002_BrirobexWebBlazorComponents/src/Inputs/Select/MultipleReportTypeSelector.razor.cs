/*
 * Renders a clearable multi-select of report types inside a div styled by SelectorStyle. While
 * Loading is set, a 56px skeleton replaces it. The set of offered types is rebuilt in
 * OnParametersSetAsync from IsBiosecurityEnabled, so it is ready before the render that follows
 * each parameter update. Selection works as in the other multi-selectors: the inner select reports
 * a list, and the SelectedTypes setter stores it as a HashSet and notifies the parent through
 * SelectedTypesChanged when the value changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Inputs.Select;

public class MultipleReportTypeSelector : ComponentBase
{
    /// <summary>
    /// Starts empty, so comparisons and ToList work before the parent binds a selection.
    /// </summary>
    IEnumerable<ReportType> _selectedTypes = new HashSet<ReportType>();

    /// <summary>
    /// Replaced on every parameter set. Its initial empty value is only what exists before the
    /// first OnParametersSetAsync call.
    /// </summary>
    HashSet<ReportType> _types = new();

    [Parameter]
    public bool Loading { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public string SelectorStyle { get; set; }

    [Parameter]
    public bool IsBiosecurityEnabled { get; set; }

    [Parameter]
    public IEnumerable<ReportType> SelectedTypes
    {
        get => _selectedTypes;
        set
        {
            // The incoming sequence is compared in order with the stored set's enumeration. Only a
            // difference leads to storing and notifying.
            if (value.SequenceEqual(_selectedTypes))
                return;

            // Duplicates are dropped here. For example, [CheckIn, CheckIn] becomes {CheckIn}.
            _selectedTypes = value.ToHashSet();
            SelectedTypesChanged.InvokeAsync(_selectedTypes);
        }
    }

    [Parameter]
    public EventCallback<IEnumerable<ReportType>> SelectedTypesChanged { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", SelectorStyle);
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
            builder.OpenComponent<BrirobexSelect<ReportType>>(6);
            builder.AddComponentParameter(7, "Label", Resource.SelectReportType);
            builder.AddComponentParameter(8, "Placeholder", Resource.SelectType);
            // The set is copied into a list because the inner select's Items parameter is given a
            // list.
            builder.AddComponentParameter(9, "Items", _types.ToList());
            builder.AddComponentParameter(10, "SelectedItems", SelectedTypes.ToList());
            // The handler routes user changes through the property setter, which applies the
            // comparison and the parent notification.
            builder.AddComponentParameter(11, "SelectedItemsChanged",
                EventCallback.Factory.Create<List<ReportType>>(this, (List<ReportType> items) => { SelectedTypes = items; }));
            builder.AddComponentParameter(12, "MultiSelect", true);
            builder.AddComponentParameter(13, "Clearable", true);
            builder.AddComponentParameter(14, "SelectAllText", Resource.SelectAll);
            builder.AddComponentParameter(15, "ToStringFunc", new Func<ReportType, string>(TypeStringFunc));
            builder.AddComponentParameter(16, "Disabled", Disabled);
            builder.CloseComponent();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Runs after each parameter update. Turning IsBiosecurityEnabled on adds BiosecurityMovement
    /// as a fourth option, for four in all versus three. Only the offered items change here;
    /// SelectedTypes is left untouched.
    /// </summary>
    protected override Task OnParametersSetAsync()
    {
        _types = IsBiosecurityEnabled
            ? new HashSet<ReportType>
                {
                    ReportType.CheckIn, ReportType.Treatment, ReportType.Custom, ReportType.BiosecurityMovement
                }
            : new HashSet<ReportType>
            {
                ReportType.CheckIn, ReportType.Treatment, ReportType.Custom
            };

        // All work is synchronous, so an already-completed task is returned.
        return Task.CompletedTask;
    }

    /// <summary>
    /// Custom and Treatment are shown by their enum names, for example "Custom". CheckIn and
    /// BiosecurityMovement use resource strings. Any other value yields an empty string.
    /// </summary>
    string TypeStringFunc(ReportType type)
    {
        switch (type)
        {
            case ReportType.Custom:
                return type.ToString();
            case ReportType.Treatment:
                return type.ToString();
            case ReportType.CheckIn:
                return Resource.CheckIns;
            case ReportType.BiosecurityMovement:
                return Resource.BiosecurityMovements;
            default:
                return "";
        }
    }
}
