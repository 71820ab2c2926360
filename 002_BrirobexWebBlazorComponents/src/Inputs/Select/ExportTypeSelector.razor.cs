/*
 * Renders an export-format picker inside a div styled by SelectorStyle. While Loading is set, a
 * 56px wave-animated rectangle skeleton is shown. Otherwise a BrirobexSelect offers three fixed
 * export types with localized labels. A pick in the inner select goes through the SelectedType
 * setter, which stores it in _selectedType and notifies the parent through SelectedTypeChanged
 * only when the value actually differs.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Inputs.Select;

public class ExportTypeSelector : ComponentBase
{
    /// <summary>
    /// The list's order is the order shown in the picker. ExportFileType values not listed here
    /// cannot be chosen through this component.
    /// </summary>
    readonly List<ExportFileType> _types = new()
    {
        ExportFileType.Pdf,
        ExportFileType.IndividualExcelFile,
        ExportFileType.CombinedExcelFile
    };

    ExportFileType _selectedType;

    [Parameter]
    public bool Loading { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public string SelectorStyle { get; set; }

    [Parameter]
    public ExportFileType SelectedType
    {
        get => _selectedType;
        set
        {
            // A bound parent that passes back the value it was just told about raises no second
            // notification.
            if (_selectedType == value)
                return;

            _selectedType = value;
            // The returned task is not awaited, so the setter returns before the parent's handler
            // completes.
            SelectedTypeChanged.InvokeAsync(_selectedType);
        }
    }

    [Parameter]
    public EventCallback<ExportFileType> SelectedTypeChanged { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", SelectorStyle);
        // The two branches use disjoint sequence numbers (2–5 and 6–13), so toggling Loading
        // replaces the skeleton with the select rather than diffing one into the other.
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
            builder.OpenComponent<BrirobexSelect<ExportFileType>>(6);
            builder.AddComponentParameter(7, "Label", Resource.ExportType);
            builder.AddComponentParameter(8, "Placeholder", Resource.SelectExportType);
            builder.AddComponentParameter(9, "Items", _types);
            builder.AddComponentParameter(10, "SelectedItem", SelectedType);
            // The handler assigns through the SelectedType property rather than the field, so the
            // equality check and the parent notification both apply to user picks.
            builder.AddComponentParameter(11, "SelectedItemChanged",
                EventCallback.Factory.Create<ExportFileType>(this, (ExportFileType item) => { SelectedType = item; }));
            builder.AddComponentParameter(12, "ToStringFunc", new Func<ExportFileType, string>(TypeStringFunc));
            builder.AddComponentParameter(13, "Disabled", Disabled);
            builder.CloseComponent();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Maps each offered type to its resource label. Any other value yields an empty string.
    /// </summary>
    string TypeStringFunc(ExportFileType fileType)
    {
        switch (fileType)
        {
            case ExportFileType.IndividualExcelFile:
                return Resource.IndividualSpreadsheet;
            case ExportFileType.CombinedExcelFile:
                return Resource.CombinedSpreadsheet;
            case ExportFileType.Pdf:
                return Resource.Pdf;
            default:
                return "";
        }
    }
}
