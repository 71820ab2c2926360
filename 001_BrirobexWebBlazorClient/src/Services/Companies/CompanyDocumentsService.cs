/*
 * Client service for company documents: create, list, download a file, archive and unarchive,
 * share, rename, list documents received from other companies, check the premium feature and list
 * companies available for sharing. Routes are built inline. Company-scoped calls go under
 * companies/{companyId}, and document-scoped calls go under company-documents/{companyDocumentId}.
 * Every method except CreateCompanyDocument passes the response to the error service and returns
 * only Content.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using BriroBex.Portable.Common.DataEnums.CompanyDocuments;
using Portable.Dtos;
using Portable.Dtos.CompanyDocuments;
using Portable.Dtos.Companies;

namespace Brirobex.WebBlazor.Client.Services.Companies;

public class CompanyDocumentsService : ICompanyDocumentsService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;


    public CompanyDocumentsService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }
    
    public async Task<Response<CompanyDocumentDto>> CreateCompanyDocument(long companyId, CreateCompanyDocumentDto createDocumentDto)
    {
        // Returns the full Response with no error service call, so the caller must check it for
        // errors itself.
        return await _httpService.Post<CompanyDocumentDto>($"companies/{companyId}/documents", createDocumentDto);
    }

    public async Task<IEnumerable<CompanyDocumentDto>> GetCompanyDocuments(long companyId)
    {
        var response = await _httpService.Get<IEnumerable<CompanyDocumentDto>>($"companies/{companyId}/documents");
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<FileDto> GetCompanyDocumentFile(long companyDocumentId)
    {
        var response = await _httpService.Get<FileDto>($"company-documents/{companyDocumentId}/file");
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<CompanyDocumentDto> ArchiveDocument(long companyDocumentId)
    {
        // The action is carried entirely by the route, and the body is null. The server's updated
        // document is returned.
        var response = await _httpService.Post<CompanyDocumentDto>($"company-documents/{companyDocumentId}/archive", null);
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    public async Task<CompanyDocumentDto> UnarchiveDocument(long companyDocumentId)
    {
        // Mirrors ArchiveDocument with the unarchive route and a null body.
        var response = await _httpService.Post<CompanyDocumentDto>($"company-documents/{companyDocumentId}/unarchive", null);
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    public async Task<bool> ShareCompanyDocumentToCompanies(long companyDocumentId, IEnumerable<long> companiesToShareTo)
    {
        // The body is the sequence of target company ids, and the result is the server's bool
        // Content.
        var response = await _httpService.Post<bool>($"company-documents/{companyDocumentId}/share", companiesToShareTo);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<bool> RenameCompanyDocument(long companyDocumentId, string newName)
    {
        // The new name is posted as the whole request body.
        var response = await _httpService.Post<bool>($"company-documents/{companyDocumentId}/rename", newName);
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    public async Task<IEnumerable<CompanyDocumentDto>> GetDocumentsSharedWithCompany(long companyId)
    {
        var response =  await _httpService.Get<IEnumerable<CompanyDocumentDto>>($"companies/{companyId}/company-documents/received");
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    public async Task<bool> IsCompanyDocumentsPremium(long companyId)
    {
        // A GET to the company's features route decides whether company documents are premium for
        // that company.
        var response = await _httpService.Get<bool>($"companies/{companyId}/features/company-documents-premium");
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    public async Task<IEnumerable<CompanyNameDto>> GetAvailableCompaniesToShareTo(long companyId)
    {
        // Lists companies that the given company can share documents to, for use as targets in
        // ShareCompanyDocumentToCompanies.
        var response = await _httpService.Get<IEnumerable<CompanyNameDto>>($"companies/{companyId}/company-documents/available-companies-for-sharing");
        
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }
}
