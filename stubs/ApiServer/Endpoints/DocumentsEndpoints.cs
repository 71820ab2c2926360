// Stand-in back end: company documents: add (the file kept in memory), list, fetch the file, archive and unarchive,
// rename, share with companies the company works with (its contractors and those it contracts for), and the
// documents other companies shared with it. The documents premium feature is the system admin's documents sharing switch.
using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Portable.Dtos;
using Portable.Dtos.CompanyDocuments;
using Portable.Dtos.Companies;
using Portable.Dtos.Users;

namespace ApiServer.Endpoints;

public static class DocumentsEndpoints
{
    /// <summary>20 MB, the most the client lets a user pick.</summary>
    public const long MaxFileBytes = 20971520L;

    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("api/companies/{companyId:long}/documents", async (HttpContext context, long companyId) =>
        {
            var dto = await Api.Body<CreateCompanyDocumentDto>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null || store.FindCompany(companyId) == null || !store.IsMember(user.Id, companyId))
                {
                    return Api.Fail<CompanyDocumentDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                if (string.IsNullOrWhiteSpace(dto?.Name) || dto.Data == null)
                {
                    return Api.BadRequest<CompanyDocumentDto>(ErrorCode.Unknown);
                }
                if (dto.Data.LongLength > MaxFileBytes)
                {
                    return Api.BadRequest<CompanyDocumentDto>(ErrorCode.FileSizeTooLarge);
                }
                var document = new DocumentRecord
                {
                    Id = store.NextId(), CompanyId = companyId, CreatedByUserId = user.Id,
                    ForProxyCompanyId = dto.ForProxyCompanyId == 0 ? companyId : dto.ForProxyCompanyId,
                    Name = dto.Name.Trim(), FileType = dto.FileType, Data = dto.Data, CreatedUtc = DateTime.UtcNow, ExpiryUtc = dto.ExpiryUtc
                };
                store.Documents.Add(document);
                return Api.Ok(Dto(store, document));
            }
        });

        app.MapGet("api/companies/{companyId:long}/documents", (HttpContext context, long companyId) =>
            WithMember(store, context, companyId, () => Api.Ok(store.Documents.Where(d => d.CompanyId == companyId)
                .OrderByDescending(d => d.CreatedUtc).Select(d => Dto(store, d)).ToList())));

        app.MapGet("api/companies/{companyId:long}/company-documents/received", (HttpContext context, long companyId) =>
            WithMember(store, context, companyId, () => Api.Ok(store.Documents
                .Where(d => d.SharedToCompanyIds.Contains(companyId) && d.ArchivedUtc == null && store.FindCompany(d.CompanyId) != null)
                .OrderByDescending(d => d.CreatedUtc).Select(d => Dto(store, d)).ToList())));

        app.MapGet("api/companies/{companyId:long}/features/company-documents-premium", (HttpContext context, long companyId) =>
            WithMember(store, context, companyId, () => Api.Ok(store.HasDocumentsSharing(companyId))));

        app.MapGet("api/companies/{companyId:long}/company-documents/available-companies-for-sharing", (HttpContext context, long companyId) =>
            WithMember(store, context, companyId, () => Api.Ok(Partners(store, companyId)
                .Select(id => new CompanyNameDto { Id = id, Name = store.FindCompany(id).Name }).OrderBy(c => c.Name).ToList())));

        app.MapGet("api/company-documents/{documentId:long}/file", (HttpContext context, long documentId) =>
            WithDocument(store, context, documentId, false, d => Api.Ok(new FileDto
            {
                FileName = string.IsNullOrEmpty(d.FileType) ? d.Name : $"{d.Name}.{d.FileType}", Bytes = Convert.ToBase64String(d.Data)
            })));

        app.MapPost("api/company-documents/{documentId:long}/archive", (HttpContext context, long documentId) =>
            WithDocument(store, context, documentId, true, d =>
            {
                d.ArchivedUtc ??= DateTime.UtcNow;
                return Api.Ok(Dto(store, d));
            }));

        app.MapPost("api/company-documents/{documentId:long}/unarchive", (HttpContext context, long documentId) =>
            WithDocument(store, context, documentId, true, d =>
            {
                d.ArchivedUtc = null;
                return Api.Ok(Dto(store, d));
            }));

        app.MapPost("api/company-documents/{documentId:long}/rename", async (HttpContext context, long documentId) =>
        {
            var name = await Api.Body<string>(context.Request);
            return WithDocument(store, context, documentId, true, d =>
            {
                if (string.IsNullOrWhiteSpace(name))
                {
                    return Api.BadRequest<bool>(ErrorCode.Unknown);
                }
                d.Name = name.Trim();
                return Api.Ok(true);
            });
        });

        app.MapPost("api/company-documents/{documentId:long}/share", async (HttpContext context, long documentId) =>
        {
            var companyIds = await Api.Body<List<long>>(context.Request) ?? new();
            return WithDocument(store, context, documentId, true, d =>
            {
                var partners = Partners(store, d.CompanyId).ToList();
                if (companyIds.Any(id => !partners.Contains(id)))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                d.SharedToCompanyIds.Clear();
                d.SharedToCompanyIds.AddRange(companyIds.Distinct());
                return Api.Ok(true);
            });
        });
    }

    /// <summary>The companies a company works with: its contractors and the companies it is a contractor of.</summary>
    public static IEnumerable<long> Partners(Store store, long companyId) =>
        store.Contractors.Where(c => c.CompanyId == companyId).Select(c => c.ProxyCompanyId)
            .Concat(store.Contractors.Where(c => c.ProxyCompanyId == companyId).Select(c => c.CompanyId))
            .Distinct().Where(id => id != companyId && store.FindCompany(id) != null);

    public static CompanyDocumentDto Dto(Store store, DocumentRecord d)
    {
        var user = store.FindUser(d.CreatedByUserId);
        var company = store.FindCompany(d.CompanyId);
        return new CompanyDocumentDto
        {
            Id = d.Id,
            Document = new CompanyDocumentFileDto { Name = d.Name, DeletedUtc = d.ArchivedUtc },
            CreatedUtc = d.CreatedUtc,
            ExpiryUtc = d.ExpiryUtc,
            CreatedByCompany = new CompanyNameDto { Id = d.CompanyId, Name = company?.Name },
            CreatedByUser = user == null ? null : new ContactDto { FirstName = user.FirstName, LastName = user.LastName, Email = user.Email, PhoneNumber = user.PhoneNumber },
            ForProxyCompany = store.ProxyCompany(d.ForProxyCompanyId),
            SharedToCompanies = d.SharedToCompanyIds.Select(id => store.FindCompany(id)).Where(c => c != null).Select(c => new CompanyNameDto { Id = c.Id, Name = c.Name }).ToList(),
            FromContractorId = store.Contractors.FirstOrDefault(c => c.ProxyCompanyId == d.CompanyId && d.SharedToCompanyIds.Contains(c.CompanyId))?.Id,
        };
    }

    private static IResult WithMember(Store store, HttpContext context, long companyId, Func<IResult> answer)
    {
        lock (store.Lock)
        {
            var user = store.FindUser(context.UserId());
            if (user == null || store.FindCompany(companyId) == null || !store.IsMember(user.Id, companyId))
            {
                return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
            }
            return answer();
        }
    }

    /// <summary>Members of the adding company may change a document; members of a company it was shared with may read it.</summary>
    private static IResult WithDocument(Store store, HttpContext context, long documentId, bool change, Func<DocumentRecord, IResult> answer)
    {
        lock (store.Lock)
        {
            var user = store.FindUser(context.UserId());
            var document = store.FindDocument(documentId);
            if (user == null || document == null ||
                !(store.IsMember(user.Id, document.CompanyId) || (!change && document.SharedToCompanyIds.Any(id => store.IsMember(user.Id, id)))))
            {
                return Api.NotFound<bool>();
            }
            return answer(document);
        }
    }
}
