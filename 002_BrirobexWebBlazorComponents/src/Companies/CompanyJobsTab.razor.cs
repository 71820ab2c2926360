/*
 * Wraps the shared JobsCheckList in a company-specific tab: a page title, a header with
 * description, help text and a contact link, and the list itself. The tab does no loading of its
 * own. It passes GetJobs and Save as delegates, which call the job service with the company's id.
 * When CompanyId is missing, both delegates do nothing useful: GetJobs returns an empty DTO and
 * Save returns without saving, so the tab renders but never reaches the service.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Jobs;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Components.Companies;

public class CompanyJobsTab : ComponentBase
{
    /// <summary>
    /// Nullable so the tab can render before an id is known. Both delegates check HasValue before
    /// using Value.
    /// </summary>
    [Parameter]
    public long? CompanyId { get; set; }

    [Inject]
    private IJobService JobService { get; set; }

    /// <summary>
    /// Receives the job ids selected in the checklist and forwards them unchanged with the company
    /// id. With no id, the selection is silently discarded.
    /// </summary>
    private async Task Save(IEnumerable<long> selectedJobIds)
    {
        if (!CompanyId.HasValue)
        {
            return;
        }

        await JobService.SaveJobsForCompany(CompanyId.Value, selectedJobIds);
    }

    /// <summary>
    /// Returns a freshly constructed SelectedJobsDto instead of calling the service when there is
    /// no id, so the list gets an object rather than null.
    /// </summary>
    private async Task<SelectedJobsDto> GetJobs()
    {
        if (!CompanyId.HasValue)
        {
            return new SelectedJobsDto();
        }

        return await JobService.GetJobsForCompany(CompanyId.Value);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.NavJobs);
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n\r\n");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "container");
        builder.AddAttribute(5, "b-krblkby84x");
        // The method groups are wrapped in explicit Func types because AddComponentParameter takes
        // an object, so the delegate type must be fixed here.
        builder.OpenComponent<JobsCheckList>(6);
        builder.AddComponentParameter(7, "OnSave", new Func<IEnumerable<long>, Task>(Save));
        builder.AddComponentParameter(8, "GetJobs", new Func<Task<SelectedJobsDto>>(GetJobs));
        // HeaderContent is a fragment that JobsCheckList renders as its header, holding the title,
        // the description and a divider.
        builder.AddAttribute(9, "HeaderContent", (RenderFragment)(headerBuilder =>
        {
            headerBuilder.OpenElement(10, "div");
            headerBuilder.AddAttribute(11, "b-krblkby84x");
            headerBuilder.OpenComponent<BrirobexText>(12);
            headerBuilder.AddComponentParameter(13, "Size", FontSize.Xxl);
            headerBuilder.AddComponentParameter(14, "Weight", FontWeight.Bold);
            headerBuilder.AddAttribute(15, "ChildContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddContent(16, Resource.CompanyJobsTitle);
            }));
            headerBuilder.CloseComponent();
            headerBuilder.AddMarkupContent(17, "\r\n                ");
            headerBuilder.OpenComponent<BrirobexText>(18);
            headerBuilder.AddComponentParameter(19, "Class", "sub-header-desktop");
            headerBuilder.AddComponentParameter(20, "Size", FontSize.Sm);
            headerBuilder.AddComponentParameter(21, "Weight", FontWeight.Regular);
            headerBuilder.AddComponentParameter(22, "Color", (FontColor?)FontColor.Secondary);
            headerBuilder.AddAttribute(23, "ChildContent", (RenderFragment)(descriptionBuilder =>
            {
                descriptionBuilder.AddContent(24, Resource.CompanyJobsDescription);
                // A literal line break separates the company-jobs description from the help
                // sentence that leads into the contact link.
                descriptionBuilder.AddMarkupContent(25, "\r\n                    <br b-krblkby84x>\r\n                    ");
                descriptionBuilder.AddContent(26, Resource.JobsHelp);
                descriptionBuilder.AddMarkupContent(27, "\r\n                    ");
                descriptionBuilder.OpenComponent<MudLink>(28);
                descriptionBuilder.AddComponentParameter(29, "Style", "font-weight: 600; color: var(--web-emerald-700) !important;");
                // The link uses the capitalized form of Links.ContactUs as its address and opens
                // in a new browser tab or window because of Target "_blank".
                descriptionBuilder.AddComponentParameter(30, "Href", Links.ContactUs.Capitalize());
                descriptionBuilder.AddComponentParameter(31, "Target", "_blank");
                descriptionBuilder.AddAttribute(32, "ChildContent", (RenderFragment)(linkBuilder =>
                {
                    linkBuilder.AddContent(33, Resource.ContactUs);
                }));
                descriptionBuilder.CloseComponent();
            }));
            headerBuilder.CloseComponent();
            headerBuilder.AddMarkupContent(34, "\r\n                ");
            headerBuilder.OpenComponent<MudDivider>(35);
            headerBuilder.AddComponentParameter(36, "class", "mt-5");
            headerBuilder.CloseComponent();
            headerBuilder.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
