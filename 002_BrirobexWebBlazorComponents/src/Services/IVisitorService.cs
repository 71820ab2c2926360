/*
 * Visitor overview, induction, details and document verification for one property, with nullable
 * events for induction and verification updates. The induction and verification calls return a
 * plain Task with no result value.
 */
using Brirobex.WebBlazor.Components.Events;
using Portable.Dtos.Documents;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services
{
    public interface IVisitorService
    {
        event EventHandler<InductionUpdatedEventArgs>? InductionUpdated;
        event EventHandler<VerificationUpdatedEventArgs>? VerificationUpdated;

        Task<List<VisitorOverviewDto>> VisitorOverview(long propertyId);
        Task VisitorInduction(long propertyId, InductVisitorDto dto);
        Task<VisitorDetailsDto> VisitorDetails(long propertyId, long visitingUserId);
        Task VisitorDocumentVerification(long propertyId, VerifyDocumentDto dto);
    }
}
