/*
 * Loads the table's team areas once after the first render. On every parameter set it reloads the
 * company documents for the current team. With no filters, each document gets a thumbnail flag;
 * otherwise the list is filtered and sorted by the supplied filters.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebShared.Common.Extensions;
using Portable.Infrastructure.Extensions;
using Portable.Infrastructure.Models.Documents;
using Brirobex.WebShared.Dtos.Neighbourhoods;
using BriroBex.Portable.Common.EnumExtensions;

namespace Brirobex.WebBlazor.Components.Companies;

public partial class DocumentTable
{
    [Parameter]
    public SearchDto? Filters { get; set; }
    [Parameter]
    public EventCallback ReloadDocuments { get; set; }
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The fetch runs only after the first render, so StateHasChanged is needed to show the
        // team areas that arrive after that render has painted.
        if(!firstRender) return;
        PropertyTeamAreas = await GetOrganisation();
        StateHasChanged();
    }
    protected override async Task OnParametersSetAsync()
    {
        CompanyDetails = await CompanyService.GetCompanyDocumentsAsync(CurrentDocumentsDetails.PropertyTeamId);
        if(Filters is null)
        {
            // Copies each record down three levels so that HasMedia can be set without touching
            // the fetched data. HasMedia is true only when a shared document has a file upload
            // whose type is the thumbnail image type.
            DocumentsDetails = CompanyDetails.Select(cd => cd with
            {
                UnitGroundAreaDocuments = cd.UnitGroundAreaDocuments.Select(uga => uga with
                {
                    Documents = uga.Documents.Select(d => d with
                    {
                        HasMedia = d.SharedDocument != null && d.SharedDocument.FileUploads.Any(fu => fu.FileTypeId == (int)FileTypeEnum.ThumbnailImage)
                    }).ToList()
                }).ToList()
            }).ToList();
            return;
        }
        // The member resolver ties sorting on PropertyTeamArea to the filter's
        // SelectedPropertyTeamArea. HasMedia is not computed on this path.
        DocumentsDetails = CompanyDetails.Filter<SharedDocumentSearchCompanyDetailsOutputDto, SearchDto>(
            Filters,
            new MemberResolver<SharedDocumentSearchCompanyDetailsOutputDto, SearchDto>()
                .AddSort(nameof(SharedDocumentSearchCompanyDetailsOutputDto.PropertyTeamArea), nameof(SearchDto.SelectedPropertyTeamArea))
        ).ToList();
        await base.OnParametersSetAsync();
    }
    private async Task<List<PropertyTeamAreaDto>> GetOrganisation()
    {
        return await PropertyService.GetPropertyTeamAreas(CurrentDocumentsDetails.PropertyTeamId);
    }
}
