/*
 * Edits a PropertyGeneralInfoDto in place with a title input, a multi-line description input, a
 * copyable checkbox and a delete icon button. OnInitialized takes a snapshot of the DTO's fields,
 * and each change handler writes the new value into GeneralInfo and then raises InfoChanged only
 * when that value differs from the snapshot. The notification is started without awaiting, through
 * FireForgetSafely. DeleteSelf passes the same DTO instance to OnDelete. GeneralInfo must be set
 * before the first render, because both OnInitialized and BuildRenderTree read its members
 * directly.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Inputs;
using Portable.Dtos.FarmContent;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Forms;

public class PropertyGeneralInfoForm : ComponentBase
{
    private const string ScopeAttribute = "b-9g2qmmhbkh";

    [Parameter]
    public PropertyGeneralInfoDto GeneralInfo { get; set; }

    [Parameter]
    public EventCallback<PropertyGeneralInfoDto> InfoChanged { get; set; }

    [Parameter]
    public EventCallback<PropertyGeneralInfoDto> OnDelete { get; set; }

    [Parameter]
    public bool ShowTopDivider { get; set; }

    /// <summary>
    /// Values as they were at initialization; set once in OnInitialized, so later changes to the
    /// GeneralInfo parameter do not refresh it.
    /// </summary>
    private PropertyGeneralInfoDto _initialInfo;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The optional divider is rendered as a sibling before the container, not inside it.
        if (ShowTopDivider)
        {
            builder.OpenComponent<MudDivider>(0);
            builder.CloseComponent();
        }

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "container");
        builder.AddAttribute(3, ScopeAttribute);

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "d-flex flex-column w100 gap-4");
        builder.AddAttribute(6, ScopeAttribute);

        builder.OpenComponent<BrirobexInput<string>>(7);
        builder.AddComponentParameter(8, "Label", "Title");
        builder.AddComponentParameter(9, "Value", GeneralInfo.Title);
        builder.AddComponentParameter(10, "ValueChanged", EventCallback.Factory.Create<string>(this, TitleChanged));
        builder.AddComponentParameter(11, "Immediate", true);
        // The title is required only while the description has non-whitespace text; for example,
        // Value "abc" makes Title required, while an empty or blank Value does not.
        builder.AddComponentParameter(12, "Required", !string.IsNullOrWhiteSpace(GeneralInfo.Value));
        // Title is capped at 100 characters and the description at 250, with both hints shown.
        builder.AddComponentParameter(13, "MaxLength", 100);
        builder.AddComponentParameter(14, "ShowMaxLengthHint", true);
        builder.CloseComponent();

        builder.AddMarkupContent(15, "\r\n        ");

        builder.OpenComponent<BrirobexInput<string>>(16);
        builder.AddComponentParameter(17, "Label", "Description");
        builder.AddComponentParameter(18, "Value", GeneralInfo.Value);
        builder.AddComponentParameter(19, "ValueChanged", EventCallback.Factory.Create<string>(this, ValueChanged));
        builder.AddComponentParameter(20, "Immediate", true);
        builder.AddComponentParameter(21, "ShowMaxLengthHint", true);
        builder.AddComponentParameter(22, "Lines", 4);
        builder.AddComponentParameter(23, "MaxLength", 250);
        builder.CloseComponent();

        builder.AddMarkupContent(24, "\r\n        ");

        builder.OpenComponent<BrirobexCheckbox>(25);
        builder.AddComponentParameter(26, "Label", "Allow visitor to copy description");
        builder.AddComponentParameter(27, "Checked", GeneralInfo.IsCopyable);
        builder.AddComponentParameter(28, "CheckedChanged", EventCallback.Factory.Create<bool>(this, IsCopyableChanged));
        builder.AddComponentParameter(29, "Hint", "For example, to copy the WiFi code");
        builder.CloseComponent();

        builder.CloseElement();

        builder.AddMarkupContent(30, "\r\n    ");

        builder.OpenComponent<BrirobexIconButton>(31);
        builder.AddComponentParameter(32, "Type", ButtonType.SecondaryDestructiveBorderless);
        builder.AddComponentParameter(33, "Icon", "icon-trash-01");
        // The trash button calls DeleteSelf, which hands the current DTO to the parent.
        builder.AddComponentParameter(34, "OnClick", EventCallback.Factory.Create(this, DeleteSelf));
        builder.AddComponentParameter(35, "Class", "mt-7");
        builder.CloseComponent();

        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // Copies fields into a new DTO rather than keeping a reference, because the handlers
        // modify GeneralInfo itself; a missing PropertyId becomes its type's default value.
        _initialInfo = new PropertyGeneralInfoDto(GeneralInfo.PropertyId.GetValueOrDefault())
        {
            Id = GeneralInfo.Id,
            Title = GeneralInfo.Title,
            Value = GeneralInfo.Value,
            IsCopyable = GeneralInfo.IsCopyable
        };
    }

    /// <summary>
    /// The comparison is against the snapshot, not the previous keystroke: with an initial title
    /// "A", typing "AB" notifies, but going back to "A" updates GeneralInfo without notifying.
    /// </summary>
    private void TitleChanged(string newValue)
    {
        GeneralInfo.Title = newValue;
        if (newValue != _initialInfo.Title)
            InfoChanged.InvokeAsync(GeneralInfo).FireForgetSafely();
    }

    private void ValueChanged(string newValue)
    {
        // Same rule as TitleChanged: GeneralInfo is always updated first, and a notification
        // follows only when the value differs from the initial description.
        GeneralInfo.Value = newValue;
        if (newValue != _initialInfo.Value)
            InfoChanged.InvokeAsync(GeneralInfo).FireForgetSafely();
    }

    private void IsCopyableChanged(bool newValue)
    {
        // Unchecking after checking a box that started unchecked restores the initial value, so no
        // InfoChanged is raised for that step.
        GeneralInfo.IsCopyable = newValue;
        if (newValue != _initialInfo.IsCopyable)
            InfoChanged.InvokeAsync(GeneralInfo).FireForgetSafely();
    }

    /// <summary>
    /// Unlike the change handlers, the delete callback is awaited.
    /// </summary>
    private async Task DeleteSelf()
    {
        await OnDelete.InvokeAsync(GeneralInfo);
    }
}
