/*
 * Works with a company's visited properties over HTTP and notifies listeners through the
 * VisitedPropertiesChanged event after each write. The delete, contact edit and create calls raise
 * the event as soon as the request completes and before any error handling, so subscribers are
 * notified even when the response holds error codes. The read and the two bulk writes go through
 * the error service, while creation returns the raw response.
 */
using Brirobex.WebBlazor.Components.Models.Properties;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Portable.Dtos;
using Portable.Dtos.Properties;
using Portable.Dtos.Users;
using Portable.Dtos.VisitedProperties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Client.Services.Property;

public class VisitedPropertiesService : IVisitedPropertiesService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;
    /// <summary>
    /// Raised with this service as the sender and empty args, so it carries no details of what
    /// changed.
    /// </summary>
    public event EventHandler VisitedPropertiesChanged;
    public VisitedPropertiesService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    public async Task<VisitedPropertiesDto> GetVisitedProperties(long companyId)
    {
        var response = await _httpService.Get<VisitedPropertiesDto>($"companies/{companyId}/visited-properties");

        _errorService.HandleAnyErrors(response);
        return response.ErrorCodes.Any() ? null : response.Content;
    }

    public async Task<bool> DeleteVisitedProperties(long companyId, List<long> propertyIds)
    {
        var response = await _httpService.Post<bool>($"companies/{companyId}/visited-properties/delete", propertyIds);
        VisitedPropertiesChanged?.Invoke(this, EventArgs.Empty);

        _errorService.HandleAnyErrors(response);
        // True only when the response has no error codes; the content bool itself is never read.
        return !response.ErrorCodes.Any();
    }

    public async Task<bool> EditPropertiesContact(long companyId, List<long> propertyIds,
        VisitedPropertyContactModel visitedPropertyContactModel)
    {
        // Maps the contact model to the API DTO, sending FullPhoneNumber as PhoneNumber and
        // pairing one contact with all the listed property ids.
        var contactDto = new EditContactDto
        {
            Contact = new ContactDto
            {
                FirstName = visitedPropertyContactModel.FirstName,
                LastName = visitedPropertyContactModel.LastName,
                Email = visitedPropertyContactModel.Email,
                PhoneNumber = visitedPropertyContactModel.FullPhoneNumber
            },
            PropertyIds = propertyIds
        };

        var response =
            await _httpService.Put<bool>($"companies/{companyId}/visited-properties/edit-properties-contact",
                contactDto);
        VisitedPropertiesChanged?.Invoke(this, EventArgs.Empty);

        _errorService.HandleAnyErrors(response);
        return !response.ErrorCodes.Any();
    }

    public async Task<Response<CreatePropertyResponseDto>> CreatePrivateProperty(long companyId, CreatePrivatePropertyDto dto)
    {
        // The error service is not called here, so checking the response for errors is left to the
        // caller.
        var response = await _httpService.Post<CreatePropertyResponseDto>($"companies/{companyId}/visited-properties", dto);
        VisitedPropertiesChanged?.Invoke(this, EventArgs.Empty);

        return response;
    }
}
