/*
 * Lets a user choose which jobs apply to one OSI company, identified by the route value
 * OsiCompanyId. The page renders JobsCheckList and hands it two delegates: GetJobs loads the
 * current selection from the server and Save posts the chosen job ids back. Both calls go through
 * IHttpService and pass their response to IErrorService.HandleAnyErrors, which is left to report
 * any failure.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Jobs;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;
using Portable.Dtos.Monitor;

namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance;

/// <summary>
/// The :long constraint means only URLs whose last segment parses as a long reach this page, and
/// that value binds to OsiCompanyId.
/// </summary>
[Route("/SystemMaintenance/OsiJobs/{OsiCompanyId:long}")]
public class OsiJobs : ComponentBase
{
    [Parameter]
    public long OsiCompanyId { get; set; }
    
    [Inject]
    private IErrorService ErrorService { get; set; } = default!;
    
    [Inject]
    private IHttpService HttpService { get; set; } = default!;

    private async Task Save(IEnumerable<long> selectedJobIds)
    {
        var jobIds = selectedJobIds.ToList();
        // The selected ids are posted with OsiCompanyId as MonitoringCompanyId. The response has
        // no content, so it is only checked for errors and nothing is returned to JobsCheckList.
        var response = await HttpService.Post<NoContentResponse>($"OsiSystemMaintenance/SetJobs/", new MonitoringCompanyJobIdsDto
        {
            MonitoringCompanyId = OsiCompanyId,
            JobIds = jobIds.ToList(),
        });
        ErrorService.HandleAnyErrors(response);
    }
    
    private async Task<SelectedJobsDto?> GetJobs()
    {
        var response = await HttpService.Get<SelectedJobsDto>($"OsiSystemMaintenance/GetJobs/{OsiCompanyId}", true);
        ErrorService.HandleAnyErrors(response);
        // If the response itself is null, this returns null instead of throwing. Otherwise it
        // returns Content, which may also be null.
        return response?.Content;
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<BrirobexPageTitle>(0);
        __builder.AddComponentParameter(1, "Title", "OSI Jobs");
        __builder.CloseComponent();
        __builder.AddMarkupContent(2, "\r\n\r\n");
        __builder.OpenComponent<JobsCheckList>(3);
        __builder.AddComponentParameter(4, "OnSave", (object)(Func<IEnumerable<long>, Task>)Save);
        // The cast drops only the nullable annotation, so JobsCheckList can still receive null
        // from GetJobs at run time.
        __builder.AddComponentParameter(5, "GetJobs", (object)(Func<Task<SelectedJobsDto>>)GetJobs);
        __builder.AddComponentParameter(6, "Class", "pa-8");
        __builder.AddAttribute(7, "HeaderContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<MudText>(8);
            __builder2.AddComponentParameter(9, "Typo", Typo.h3);
            __builder2.AddAttribute(10, "ChildContent", (RenderFragment)(__builder3 =>
            {
                __builder3.AddContent(11, "Jobs for Osi Company");
            }));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(12, "\r\n        ");
            __builder2.OpenComponent<MudText>(13);
            __builder2.AddComponentParameter(14, "Typo", Typo.body1);
            __builder2.AddComponentParameter(15, "Class", "dont-expand-parent-width");
            __builder2.AddAttribute(16, "ChildContent", (RenderFragment)(__builder3 =>
            {
                __builder3.AddContent(17, "These jobs will be shown on all properties owned by all companies monitored by that osi company.");
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }
}
