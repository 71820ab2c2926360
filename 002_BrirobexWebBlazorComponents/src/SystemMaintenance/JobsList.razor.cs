/*
 * Lists the jobs from ISystemMaintenanceService in an editable, paged table. The Name, High Risk
 * and Delete? cells write straight into the JobUpdateDto objects held in _jobs.Jobs, and nothing
 * is sent until "Update Jobs" passes the whole _jobs object to EditJobs. A form below the table
 * fills _newJob, and "Add job" sends it to AddJob. When either call reports success, RefreshData
 * reloads the list and clears the form, then a snackbar confirms. When a call returns false,
 * nothing changes on screen.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.Extensions;
using Portable.Dtos.SystemMaintenance.Jobs;

namespace Brirobex.WebBlazor.Components.SystemMaintenance;
public class JobsList : ComponentBase
{
    /// <summary>
    /// Starts true so the table shows its progress bar during the first fetch. RefreshData sets it
    /// false, and nothing sets it back, so later reloads run without the indicator.
    /// </summary>
    private bool _isLoading = true;
    [Inject] ISnackbar Snackbar { get; set; } = default!;
    [Inject] ISystemMaintenanceService SystemMaintenanceService { get; set; } = default!;
    /// <summary>
    /// Row edits in the table change these objects in place; they stay local until UpdateJobs sends
    /// them.
    /// </summary>
    private JobListUpdateDto _jobs = new();
    /// <summary>
    /// The same instance is bound to the add form, passed to AddJob and then reset. Its fields are
    /// cleared only after a successful add, so a rejected add keeps what the user typed.
    /// </summary>
    private JobDto _newJob = new();
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // RefreshData has no try/catch, so an exception from GetJobs leaves _isLoading true and
        // propagates out of initialization.
        await RefreshData();
    }

    private async Task RefreshData()
    {
        var jobs = await SystemMaintenanceService.GetJobs();
        // Replaces the row list with freshly converted DTOs, so any unsaved edits in the table are
        // dropped on each refresh.
        _jobs.Jobs = jobs.ToJobUpdateDto();
        // Clears the add form. The bound text field and checkbox show these values on the next
        // render.
        _newJob.Name = "";
        _newJob.IsHighRisk = false;
        _isLoading = false;
    }

    private async Task AddJob()
    {
        // A false result skips both the refresh and the message.
        if (await SystemMaintenanceService.AddJob(_newJob))
        {
            // Reloads before showing the snackbar, so the table already reflects the new job when
            // the confirmation appears.
            await RefreshData();
            Snackbar.Add("New job added", Severity.Success);            
        }
    }
    private async Task UpdateJobs()
    {
        // Every row is sent, edited or not. The Delete? checkbox only sets IsMarkedForDeletion, so
        // any removal travels through this one call.
        if (await SystemMaintenanceService.EditJobs(_jobs))
        {
            await RefreshData();
            Snackbar.Add("Jobs updated", Severity.Success);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column gap-4");

        builder.OpenComponent<MudText>(2);
        builder.AddAttribute(3, "Typo", Typo.h5);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(title => title.AddContent(5, "Jobs Master List")));
        builder.CloseComponent();

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "d-flex flex-wrap align-center gap-4");

        // Ten rows per page, paged by the MudTablePager given in PagerContent.
        builder.OpenComponent<MudTable<JobUpdateDto>>(8);
        builder.AddAttribute(9, "Items", _jobs.Jobs);
        builder.AddAttribute(10, "Breakpoint", Breakpoint.None);
        builder.AddAttribute(11, "Style", "max-width: 700px; border: 1px solid var(--web-gray-200);");
        builder.AddAttribute(12, "Dense", true);
        builder.AddAttribute(13, "Elevation", 0);
        builder.AddAttribute(14, "Hover", true);
        builder.AddAttribute(15, "Striped", true);
        // Bound to _isLoading, so the table shows its progress bar only until the first load
        // completes.
        builder.AddAttribute(16, "Loading", _isLoading);
        builder.AddAttribute(17, "LoadingProgressColor", Color.Primary);
        builder.AddAttribute(18, "RowsPerPage", 10);
        // The first column takes the remaining width; High Risk and Delete? are fixed at 100px
        // each.
        builder.AddAttribute(19, "ColGroup", (RenderFragment)(cols =>
            cols.AddMarkupContent(20, "<col>\r\n                <col style=\"width: 100px;\">\r\n                <col style=\"width: 100px;\">")));
        builder.AddAttribute(21, "HeaderContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTh>(22);
            header.AddAttribute(23, "ChildContent", (RenderFragment)(th => th.AddContent(24, "Name")));
            header.CloseComponent();
            header.OpenComponent<MudTh>(25);
            header.AddAttribute(26, "ChildContent", (RenderFragment)(th => th.AddContent(27, "High Risk")));
            header.CloseComponent();
            header.OpenComponent<MudTh>(28);
            header.AddAttribute(29, "ChildContent", (RenderFragment)(th => th.AddContent(30, "Delete?")));
            header.CloseComponent();
        }));
        // context is the row's DTO. Each cell's ValueChanged lambda captures it and assigns to it
        // directly, so an edit on page two still lands in the matching object of _jobs.Jobs.
        builder.AddAttribute(31, "RowTemplate", (RenderFragment<JobUpdateDto>)(context => row =>
        {
            row.OpenComponent<MudTd>(32);
            row.AddAttribute(33, "DataLabel", "Name");
            row.AddAttribute(34, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudTextField<string>>(35);
                cell.AddAttribute(36, "Style", "margin: 0");
                cell.AddAttribute(37, "Value", context.Name);
                cell.AddAttribute(38, "ValueChanged", EventCallback.Factory.Create<string>(this, value => context.Name = value));
                cell.CloseComponent();
            }));
            row.CloseComponent();

            row.OpenComponent<MudTd>(39);
            row.AddAttribute(40, "DataLabel", "High Risk");
            row.AddAttribute(41, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudCheckBox<bool>>(42);
                cell.AddAttribute(43, "Color", Color.Primary);
                cell.AddAttribute(44, "Value", context.IsHighRisk);
                cell.AddAttribute(45, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => context.IsHighRisk = value));
                cell.CloseComponent();
            }));
            row.CloseComponent();

            row.OpenComponent<MudTd>(46);
            row.AddAttribute(47, "DataLabel", "Delete?");
            row.AddAttribute(48, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudCheckBox<bool>>(49);
                cell.AddAttribute(50, "Color", Color.Error);
                cell.AddAttribute(51, "Value", context.IsMarkedForDeletion);
                // Only flags the row; the row stays visible until a successful UpdateJobs triggers
                // a reload.
                cell.AddAttribute(52, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => context.IsMarkedForDeletion = value));
                cell.CloseComponent();
            }));
            row.CloseComponent();
        }));
        builder.AddAttribute(53, "PagerContent", (RenderFragment)(pager =>
        {
            pager.OpenComponent<MudTablePager>(54);
            pager.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexButton>(55);
        builder.AddAttribute(56, "Size", ButtonSize.Sm);
        builder.AddAttribute(57, "Style", "align-self: flex-end");
        // Created with this as receiver, so the component re-renders after the awaited UpdateJobs
        // finishes.
        builder.AddAttribute(58, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, UpdateJobs));
        builder.AddAttribute(59, "ChildContent", (RenderFragment)(button => button.AddContent(60, "Update Jobs")));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(61, "div");
        builder.AddAttribute(62, "class", "d-flex flex-wrap align-center gap-4");
        builder.AddAttribute(63, "style", "max-width: 700px");

        // Bound to _newJob.Name, which RefreshData resets to an empty string after each successful
        // add or update.
        builder.OpenComponent<MudTextField<string>>(64);
        builder.AddAttribute(65, "Label", "Job Name");
        builder.AddAttribute(66, "Variant", Variant.Outlined);
        builder.AddAttribute(67, "Value", _newJob.Name);
        builder.AddAttribute(68, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _newJob.Name = value));
        builder.CloseComponent();

        builder.OpenComponent<MudCheckBox<bool>>(69);
        builder.AddAttribute(70, "Label", "High Risk");
        builder.AddAttribute(71, "Color", Color.Primary);
        builder.AddAttribute(72, "Value", _newJob.IsHighRisk);
        builder.AddAttribute(73, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => _newJob.IsHighRisk = value));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexButton>(74);
        builder.AddAttribute(75, "Size", ButtonSize.Sm);
        // Disabled state is not tied to the name, so an empty name can be submitted and the
        // service decides.
        builder.AddAttribute(76, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddJob));
        builder.AddAttribute(77, "ChildContent", (RenderFragment)(button => button.AddContent(78, "Add job")));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }
}
