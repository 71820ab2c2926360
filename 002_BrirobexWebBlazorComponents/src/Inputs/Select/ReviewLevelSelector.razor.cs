/*
 * Offers a single-choice dropdown of ReviewedLevel values, or a 56px skeleton while Loading is
 * set. The option set is built once in OnInitialized, with Archived added only for archived
 * reports. OnParametersSet then adds or removes ArchivedOnly on every parameter update according
 * to CanIncludeArchivedOnly. Choosing an item goes through the SelectedType setter, which raises
 * SelectedTypeChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Components.Inputs.Select;
public class ReviewLevelSelector : ComponentBase
{
    [Parameter]
    public bool Loading { get; set; } = false;
    [Parameter]
    public bool Disabled { get; set; } = false;
    [Parameter]
    public string? SelectorStyle { get; set; }
    private ReviewedLevel _selectedType = ReviewedLevel.Reviewed;
    [Parameter]
    public ReviewedLevel SelectedType
    {
        get { return _selectedType; }
        // Returns early when the value is unchanged, so the callback fires only on a real change.
        // For example, setting All while Reviewed is held raises SelectedTypeChanged(All), and
        // setting All again raises nothing. It also runs when the parent passes the parameter in.
        set
        {
            if (_selectedType == value)
                return;
            _selectedType = value;
            SelectedTypeChanged.InvokeAsync(_selectedType);
        }
    }
    [Parameter]
    public EventCallback<ReviewedLevel> SelectedTypeChanged { get; set; }
    [Parameter]
    public Func<ReviewedLevel, string>? ToStringFunc { get; set; }
    [Parameter]
    public ReportType ReportType { get; set; }
    [Parameter]
    public bool CanIncludeArchivedOnly { get; set; } = false;
    /// <summary>
    /// A set, so adding ArchivedOnly again on each parameter update still leaves a single entry. It
    /// is filled in OnInitialized, which runs before the first OnParametersSet and the first
    /// render.
    /// </summary>
    private HashSet<ReviewedLevel> _types = null!;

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
            builder.OpenComponent<BrirobexSelect<ReviewedLevel>>(6);
            builder.AddComponentParameter(7, "Items", _types.ToList());
            builder.AddComponentParameter(8, "SelectedItem", _selectedType);
            builder.AddComponentParameter(9, "SelectedItemChanged",
                EventCallback.Factory.Create<ReviewedLevel>(this, item => { SelectedType = item; }));
            builder.AddComponentParameter(10, "ToStringFunc", ToStringFunc);
            builder.AddComponentParameter(11, "Disabled", Disabled);
            builder.CloseComponent();
        }
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        _types = new() { ReviewedLevel.Reviewed, ReviewedLevel.All };
        // Checked only at initialization, so a later change of ReportType neither adds nor removes
        // Archived.
        if (ReportType == ReportType.Archived)
            _types.Add(ReviewedLevel.Archived);
    }
    protected override void OnParametersSet()
    {
        if (CanIncludeArchivedOnly)
            _types.Add(ReviewedLevel.ArchivedOnly);
        else
            _types.Remove(ReviewedLevel.ArchivedOnly);
        base.OnParametersSet();
    }
}
