/*
 * Client for a property's visitor endpoints. Two reads return the visitor overview list and one
 * visitor's details, and two writes record induction and document verification. Each call passes
 * its response to the error service. The writes then raise InductionUpdated or VerificationUpdated
 * with the visitor's ID and the revert flag, so subscribers learn of the change.
 */
using Brirobex.WebBlazor.Components.Events;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Documents;

namespace Brirobex.WebBlazor.Client.Services;

public class VisitorService : IVisitorService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;

    public VisitorService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    public async Task<List<VisitorOverviewDto>> VisitorOverview(long propertyId)
    {
        // The property ID is in the path; the content is returned after the error service has seen
        // the response.
        var response = await _httpService.Get<List<VisitorOverviewDto>>($"properties/{propertyId}/visitors/overview", true);

        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<VisitorDetailsDto> VisitorDetails(long propertyId, long visitingUserId)
    {
        // The route identifies both the property and the visiting user.
        var response = await _httpService.Get<VisitorDetailsDto>($"properties/{propertyId}/visitors/{visitingUserId}", true);

        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task VisitorInduction(long propertyId, InductVisitorDto dto)
    {
        // The response is typed as an overview list but is only checked for errors; the event is
        // raised only when there were none.
        var response = await _httpService.Post<List<VisitorOverviewDto>>($"properties/{propertyId}/visitors/induction", dto);

        _errorService.HandleAnyErrors(response);
        // Error codes end the call here, after the error service has seen them, so subscribers
        // never hear about a rejected induction.
        if (response.ErrorCodes.Any()) return;

        InductionUpdated?.Invoke(this, new InductionUpdatedEventArgs
        {
            VisitingUserId = dto.VisitingUserId,
            Revert = dto.Revert,
        });
    }

    public async Task VisitorDocumentVerification(long propertyId, VerifyDocumentDto dto)
    {
        var response = await _httpService.Post<List<VisitorOverviewDto>>($"properties/{propertyId}/visitors/document-verification", dto);

        _errorService.HandleAnyErrors(response);
        if (response.ErrorCodes.Any()) return;

        // Raised only when the server accepted the change.
        VerificationUpdated?.Invoke(this, new VerificationUpdatedEventArgs
        {
            VisitingUserId = dto.VisitingUserId,
            Revert = dto.Revert,
        });
    }

    /// <summary>
    /// Subscribers receive the visitor ID and the Revert flag copied from the request DTO.
    /// </summary>
    public event EventHandler<InductionUpdatedEventArgs>? InductionUpdated;

    public event EventHandler<VerificationUpdatedEventArgs>? VerificationUpdated;
}
