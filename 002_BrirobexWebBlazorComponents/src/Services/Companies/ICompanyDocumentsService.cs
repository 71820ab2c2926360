/*
 * Declares the asynchronous contract for a company's document library: creating, listing,
 * downloading, archiving, unarchiving, renaming and sharing documents with other companies.
 * Creation and listing take a company id, while operations on one document take only its document
 * id.
 */
using Portable.Dtos.CompanyDocuments;
using Portable.Dtos;
using Portable.Dtos.Companies;


namespace Brirobex.WebBlazor.Components.Services.Companies;

public interface ICompanyDocumentsService
{
    Task<Response<CompanyDocumentDto>> CreateCompanyDocument(long companyId, CreateCompanyDocumentDto createDocumentDto);
    Task<IEnumerable<CompanyDocumentDto>> GetCompanyDocuments(long companyId);
    Task<FileDto> GetCompanyDocumentFile(long companyDocumentId);
    Task<CompanyDocumentDto> ArchiveDocument(long companyDocumentId);
    Task<CompanyDocumentDto> UnarchiveDocument(long companyDocumentId);
    /// <summary>
    /// Shares one document with several companies in a single call.
    /// </summary>
    Task<bool> ShareCompanyDocumentToCompanies(long companyDocumentId, IEnumerable<long> companiesToShareTo);
    Task<bool> RenameCompanyDocument(long companyDocumentId, string newName);
    Task<IEnumerable<CompanyDocumentDto>> GetDocumentsSharedWithCompany(long companyId);
    Task<bool> IsCompanyDocumentsPremium(long companyId);
    Task<IEnumerable<CompanyNameDto>> GetAvailableCompaniesToShareTo(long companyId);
}
