/*
 * Wraps the property-rules API routes. It reads a property's rules and converts them to a
 * PropertyRulesModel, saves a rules DTO, lists properties that can receive a copy, and copies the
 * rules to chosen properties. Each call hands its result to the error service before returning.
 */
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Models.Properties.Rules;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Client.Services
{
    public class PropertyRuleService : IPropertyRuleService
    {
        private readonly IHttpService _httpService;
        private readonly IErrorService _errorService;

        public PropertyRuleService(IHttpService httpService, IErrorService errorService)
        {
            _httpService = httpService;
            _errorService = errorService;
        }

        public async Task<PropertyRulesModel> GetPropertyRulesForProperty(long propertyId)
        {
            var apiResult = await _httpService.Get<PropertyRulesDto>(ApiRoutes.PropertyRules.GetRules(propertyId), true);
            _errorService.HandleAnyErrors(apiResult);
            // ToModel receives whatever content came back from the Get.
            return PropertyRulesDtoExtensions.ToModel(apiResult.Content);
        }

        public async Task<bool> SavePropertyRulesForProperty(long propertyId, PropertyRulesDto rulesDto)
        {
            var apiResult = await _httpService.Post<bool>(ApiRoutes.PropertyRules.UpdateRules(propertyId), rulesDto);
            _errorService.HandleAnyErrors(apiResult);
            return apiResult.Content;
        }

        public async Task<List<PropertyTextDto>> GetPropertiesForCopy(long propertyId)
        {
            var apiResult = await _httpService.Get<List<PropertyTextDto>>(ApiRoutes.PropertyRules.GetPropertiesForRulesCopy(propertyId), true);
            _errorService.HandleAnyErrors(apiResult);
            // Null content becomes an empty list, so callers can enumerate the result directly.
            return apiResult.Content ?? new List<PropertyTextDto>();
        }

        public async Task<bool> DuplicateRulesToOtherProperties(long propertyId, IEnumerable<long> copyToPropertyIds)
        {
            // The ids are materialised with ToList before posting, so a lazy sequence is
            // enumerated once, here.
            var apiResult = await _httpService.Post<bool>(ApiRoutes.PropertyRules.CopyRulesToProperties(propertyId), copyToPropertyIds.ToList());
            _errorService.HandleAnyErrors(apiResult);
            return apiResult.Content;
        }
    }
}
