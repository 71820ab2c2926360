/*
 * Renders a property's jobs tab: a `JobsCheckList` inside a `LockablePropertyTab`, plus a dialog
 * for copying the jobs to other properties. The checklist loads and saves through the `GetJobs`
 * and `Save` delegates, both backed by `IJobService` for the current `PropertyId`. It reports
 * unsaved changes through `SelectionChanged`, which disables the copy button. The copy button
 * appears only for public properties and opens the dialog by setting `_copyDialogVisible`. The
 * dialog lists properties fetched once in `OnInitializedAsync` when the tab is unlocked, and runs
 * the copy through `CopyFunc`.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Jobs;
using Brirobex.WebBlazor.Components.Property;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Shared;
using MudBlazor;
using System;
using System.Threading.Tasks;
using Portable.Dtos;
using System.Linq;
using System.Collections.Generic;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Client.Pages.Properties;

public class PropertyJobsTab : ComponentBase
{
    /// <summary>
    /// SVG path markup passed as the copy button's `Icon`.
    /// </summary>
    private const string CopyIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M16 1H4c-1.1 0-2 .9-2 2v14h2V3h12V1zm3 4H8c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h11c1.1 0 2-.9 2-2V7c0-1.1-.9-2-2-2zm0 16H8V7h11v14z\"/>";

    [Inject]
    private IJobService JobService { get; set; }

    [CascadingParameter]
    public long PropertyId { get; set; }

    [Parameter]
    public bool IsPublicProperty { get; set; }

    [Parameter]
    public bool IsUnlocked { get; set; }  

    /// <summary>
    /// Set from the checklist's `SelectionChanged` callback; while true, the copy button is
    /// disabled.
    /// </summary>
    private bool _formHasChanged = false;

    // Copy jobs
    private bool _copyDialogVisible;

    /// <summary>
    /// Starts empty so the dialog always receives a non-null list, even before or without a fetch.
    /// </summary>
    List<PropertyTextDto> _propertiesForCopy = new();
    /// <summary>
    /// Only `OnInitializedAsync` sets this, and only when `IsUnlocked`; otherwise the dialog keeps
    /// showing its loading state.
    /// </summary>
    private bool _propertiesForCopyLoaded = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CopyToOtherPropertiesDialog>(0);
        builder.AddComponentParameter(1, "Properties", _propertiesForCopy);
        builder.AddComponentParameter(2, "Heading", Resource.CopyJobs);
        builder.AddComponentParameter(3, "Subheading", Resource.CopyJobsSelectProperties);
        builder.AddComponentParameter(4, "WarningText", Resource.CopyJobsWarning);
        // Loading is the inverse of the loaded flag, so the dialog shows loading until the
        // property list arrives.
        builder.AddComponentParameter(5, "Loading", !_propertiesForCopyLoaded);
        builder.AddComponentParameter(6, "CopyFunc", CopyFunc);
        builder.AddComponentParameter(7, "IsVisible", _copyDialogVisible);
        // Pairs with `IsVisible` as a two-way binding, so closing the dialog from inside writes
        // false back to `_copyDialogVisible`.
        builder.AddComponentParameter(8, "IsVisibleChanged",
            EventCallback.Factory.Create<bool>(this, visible => _copyDialogVisible = visible));
        builder.CloseComponent();
        builder.AddMarkupContent(9, "\r\n\r\n");

        builder.OpenComponent<BrirobexPageTitle>(10);
        builder.AddComponentParameter(11, "Title", Resource.PropertyTabJobs);
        builder.CloseComponent();
        builder.AddMarkupContent(12, "\r\n\r\n");

        builder.OpenComponent<LockablePropertyTab>(13);
        builder.AddComponentParameter(14, "PropertyId", PropertyId);
        builder.AddComponentParameter(15, "Title", Resource.PropertyTabJobs);
        builder.AddComponentParameter(16, "ImageSrc", "_content/Brirobex.WebBlazor.Components/images/featureHighlights/jobs.png");
        builder.AddComponentParameter(17, "FeatureName", Resource.JobsLists);
        builder.AddComponentParameter(18, "FeatureTagLine", Resource.PropertyJobsFeatureTagLine);
        builder.AddComponentParameter(19, "FeatureDescription", Resource.PropertyJobsFeatureDescription);
        builder.AddComponentParameter(20, "IsPaidPropertyFeature", true);
        builder.AddComponentParameter(21, "IsUnlocked", IsUnlocked);
        builder.AddAttribute(22, "ChildContent", (RenderFragment)RenderJobsContent);
        builder.CloseComponent();
    }

    private void RenderJobsContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<JobsCheckList>(0);
        // Method groups are cast to explicit `Func` types so the parameter values match the
        // delegate types `JobsCheckList` expects.
        builder.AddComponentParameter(1, "OnSave", (Func<IEnumerable<long>, Task>)Save);
        builder.AddComponentParameter(2, "GetJobs", (Func<Task<SelectedJobsDto>>)GetJobs);
        builder.AddComponentParameter(3, "SelectionChanged", EventCallback.Factory.Create<bool>(this, SelectionChanged));
        builder.AddComponentParameter(4, "Class", "pa-8");
        builder.AddAttribute(5, "HeaderContent", (RenderFragment)RenderJobsHeader);
        builder.CloseComponent();
    }

    private void RenderJobsHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex justify-space-between pb-4");

        builder.OpenElement(2, "div");
        builder.OpenComponent<MudText>(3);
        builder.AddComponentParameter(4, "Typo", Typo.h4);
        // Sequence numbers inside each nested fragment restart at 0 because each lambda writes to
        // its own builder scope.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(title => title.AddContent(0, Resource.PropertyJobsTitle)));
        builder.CloseComponent();
        builder.AddMarkupContent(6, "\r\n                    ");
        builder.OpenComponent<MudText>(7);
        builder.AddComponentParameter(8, "Typo", Typo.body1);
        builder.AddComponentParameter(9, "Class", "mt-5");
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(description => description.AddContent(0, Resource.PropertyJobsDescription)));
        builder.CloseComponent();
        builder.CloseElement();

        // Only public properties get the copy button; the dialog is always in the tree but stays
        // hidden unless the button sets visibility.
        if (IsPublicProperty)
        {
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "d-flex align-start");
            builder.OpenComponent<MudTooltip>(13);
            builder.AddComponentParameter(14, "Text", Resource.CopyJobs);
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(tooltip =>
            {
                tooltip.OpenComponent<BrirobexIconButton>(0);
                tooltip.AddComponentParameter(1, "Icon", CopyIcon);
                tooltip.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create(this, () => _copyDialogVisible = true));
                // Blocks copying while the checklist has unsaved selection changes.
                tooltip.AddComponentParameter(3, "Disabled", _formHasChanged);
                tooltip.AddComponentParameter(4, "Size", ButtonSize.Large);
                tooltip.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        // A locked tab skips the fetch, leaving `_propertiesForCopy` empty and the dialog in its
        // loading state.
        if (IsUnlocked)
        {
            _propertiesForCopy = await JobService.GetAvailablePropertiesToCopyJobsTo(PropertyId);
            _propertiesForCopyLoaded = true;
        }
    }

    private async Task Save(IEnumerable<long> selectedJobIds)
    {
        await JobService.SaveJobsForProperty(PropertyId, selectedJobIds);
    }

    private async Task<SelectedJobsDto> GetJobs()
    {
        return await JobService.GetJobsForProperty(PropertyId);
    }

    /// <summary>
    /// Converts the dialog's selected properties to their ids. It returns the service's
    /// `Task&lt;bool&gt;` directly, so the dialog receives the service's result.
    /// </summary>
    private Func<IEnumerable<PropertyTextDto>, Task<bool>> CopyFunc => selectedProperties =>
    {
        return JobService.DuplicateJobsToOtherProperties(PropertyId, selectedProperties.Select(p => p.Id));
    };

    private async Task SelectionChanged(bool hasChanged)
    {
        _formHasChanged = hasChanged;
        // Re-renders this component so the copy button's `Disabled` value reflects the new
        // `_formHasChanged`.
        await InvokeAsync(StateHasChanged);
    }
}
