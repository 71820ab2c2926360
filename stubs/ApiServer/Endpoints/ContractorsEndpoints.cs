// Stand-in back end: a company's contractors (other companies it works with): search, add (a company, or a
// pre-company it invited by name and email), approval status,
// delete, their documents, invites (the email link is logged, not sent) and accepting an invite.
// Also the proxy company id of a company, which the client asks for before adding a document: a company stands
// for itself as a proxy company with the same id.
using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.DataEnums.CompanyDocuments;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.CompanyDocuments;
using Portable.Dtos.Contractors;

namespace ApiServer.Endpoints;

public static class ContractorsEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("api/companies/{companyId:long}/proxy", (HttpContext context, long companyId) =>
            WithMember(store, context, companyId, false, _ => Api.Ok(companyId)));

        app.MapGet("api/companies/{companyId:long}/contractors", (HttpContext context, long companyId) =>
            WithMember(store, context, companyId, false, _ => Api.Ok(store.Contractors
                .Where(c => c.CompanyId == companyId && store.ProxyCompany(c.ProxyCompanyId) != null)
                .Select(c => Dto(store, c)).OrderBy(c => c.Name).ToList())));

        app.MapGet("api/companies/{companyId:long}/contractors/available", (HttpContext context, long companyId, string searchText, int maxItems) =>
            WithMember(store, context, companyId, false, _ => Api.Ok(store.Companies
                .Where(c => !c.IsDeleted && c.Id != companyId && store.Contractors.All(k => k.CompanyId != companyId || k.ProxyCompanyId != c.Id)
                    && (string.IsNullOrWhiteSpace(searchText) || c.Name?.Contains(searchText.Trim(), StringComparison.OrdinalIgnoreCase) == true))
                .OrderBy(c => c.Name).Take(Math.Max(0, maxItems))
                .Select(c => new ProxyCompanyDto { Id = c.Id, CompanyId = c.Id, Name = c.Name }).ToList())));

        app.MapPost("api/companies/{companyId:long}/contractors", async (HttpContext context, long companyId, ILogger<Store> log) =>
        {
            var dto = await Api.Body<AddContractorDto>(context.Request);
            return WithMember(store, context, companyId, true, user =>
            {
                var proxy = store.ProxyCompany(dto?.ContractorProxyCompanyId ?? 0);
                if (proxy == null || proxy.Id == companyId)
                {
                    return Api.NotFound<ContractorDto>();
                }
                if (store.Contractors.Any(c => c.CompanyId == companyId && c.ProxyCompanyId == proxy.Id))
                {
                    return Api.BadRequest<ContractorDto>(ErrorCode.ContractorAlreadyExists);
                }
                var contractor = new ContractorRecord
                {
                    Id = store.NextId(), CompanyId = companyId, ProxyCompanyId = proxy.Id, Status = ApprovalStatus.Approved,
                    CreatedByUserId = user.Id, CreatedUtc = DateTime.UtcNow
                };
                store.Contractors.Add(contractor);
                if (!dto.DontSendInviteEmail)
                {
                    Invite(store, context, log, contractor);
                }
                return Api.Ok(Dto(store, contractor));
            });
        });

        app.MapGet("api/companies/{companyId:long}/contractors/{contractorId:long}", (HttpContext context, long companyId, long contractorId) =>
            WithContractor(store, context, companyId, contractorId, false, (_, c) => Api.Ok(Dto(store, c))));

        app.MapPost("api/companies/{companyId:long}/contractors/{contractorId:long}/status", async (HttpContext context, long companyId, long contractorId) =>
        {
            var status = await Api.Body<ApprovalStatus>(context.Request);
            return WithContractor(store, context, companyId, contractorId, true, (_, c) =>
            {
                c.Status = status;
                return Api.Ok(true);
            });
        });

        app.MapDelete("api/companies/{companyId:long}/contractors/{contractorId:long}", (HttpContext context, long companyId, long contractorId) =>
            WithContractor(store, context, companyId, contractorId, true, (_, c) => Api.Ok(store.Contractors.Remove(c))));

        app.MapGet("api/companies/{companyId:long}/contractors/{contractorId:long}/documents", (HttpContext context, long companyId, long contractorId) =>
            WithContractor(store, context, companyId, contractorId, false, (_, c) => Api.Ok(store.Documents
                .Where(d => (d.CompanyId == companyId && d.ForProxyCompanyId == c.ProxyCompanyId) ||
                            (d.CompanyId == c.ProxyCompanyId && d.SharedToCompanyIds.Contains(companyId)))
                .OrderByDescending(d => d.CreatedUtc).Select(d => DocumentsEndpoints.Dto(store, d)).ToList())));

        app.MapPost("api/companies/{companyId:long}/contractors/invite", async (HttpContext context, long companyId, ILogger<Store> log) =>
        {
            var dto = await Api.Body<UpdateContractorInviteDto>(context.Request);
            return WithContractor(store, context, companyId, dto?.ContractorId ?? 0, true, (_, c) =>
            {
                Invite(store, context, log, c);
                return Api.Ok(true);
            });
        });

        app.MapPost("api/companies/{invitingCompanyId:long}/contractors/accept-invite", async (HttpContext context, long invitingCompanyId) =>
        {
            var dto = await Api.Body<AcceptContractorInviteDto>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null || dto == null || !store.IsCompanyAdmin(user.Id, dto.InvitedCompanyId))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.MustBeCompanyAdminToViewPage);
                }
                var contractor = store.Contractors.FirstOrDefault(c => c.CompanyId == invitingCompanyId && c.ProxyCompanyId == dto.InvitedCompanyId);
                if (contractor == null || store.FindCompany(invitingCompanyId) == null)
                {
                    return Api.NotFound<bool>();
                }
                // False when it was accepted before.
                var first = !contractor.InviteAccepted;
                contractor.InviteAccepted = true;
                return Api.Ok(first);
            }
        });
    }

    private static void Invite(Store store, HttpContext context, ILogger log, ContractorRecord contractor)
    {
        contractor.LastInvitedUtc = DateTime.UtcNow;
        var admins = store.Memberships
            .Where(m => m.CompanyId == contractor.ProxyCompanyId && m.IsAdmin && m.Status == CompanyMembershipStatus.Active)
            .Select(m => store.FindUser(m.UserId)?.Email).Distinct();
        log.LogInformation("Contractor invite for {Emails}: {Link}", string.Join(", ", admins),
            $"{context.Request.Scheme}://{context.Request.Host}/links/accept-contractor-invite/{contractor.ProxyCompanyId}/{contractor.CompanyId}");
    }

    private static ContractorDto Dto(Store store, ContractorRecord c)
    {
        var proxy = store.ProxyCompany(c.ProxyCompanyId);
        return new ContractorDto
        {
            Id = c.Id,
            Name = proxy?.Name,
            ProxyCompany = proxy,
            Status = c.Status,
            CreatedByUser = store.Profile(c.CreatedByUserId),
            CreatedUtc = c.CreatedUtc,
            LastInvitedUtc = c.LastInvitedUtc,
            DocumentsFeatureEnabled = store.HasDocumentsSharing(c.CompanyId),
        };
    }

    private static IResult WithMember(Store store, HttpContext context, long companyId, bool admin, Func<UserRecord, IResult> answer)
    {
        lock (store.Lock)
        {
            var user = store.FindUser(context.UserId());
            if (user == null || store.FindCompany(companyId) == null || !store.IsMember(user.Id, companyId))
            {
                return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
            }
            if (admin && !store.IsCompanyAdmin(user.Id, companyId))
            {
                return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.MustBeCompanyAdminToViewPage);
            }
            return answer(user);
        }
    }

    private static IResult WithContractor(Store store, HttpContext context, long companyId, long contractorId, bool admin,
        Func<UserRecord, ContractorRecord, IResult> answer) =>
        WithMember(store, context, companyId, admin, user =>
        {
            var contractor = store.FindContractor(companyId, contractorId);
            return contractor == null ? Api.NotFound<bool>() : answer(user, contractor);
        });
}
