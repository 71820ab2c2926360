/*
 * Loads, saves and copies property rules. Rules come back as a PropertyRulesModel but are saved
 * from a PropertyRulesDto. GetPropertiesForCopy and DuplicateRulesToOtherProperties both start
 * from a source property id.
 */
using Brirobex.WebBlazor.Components.Models.Properties.Rules;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Properties;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services
{
    public interface IPropertyRuleService
    {
        Task<PropertyRulesModel> GetPropertyRulesForProperty(long propertyId);
        Task<bool> SavePropertyRulesForProperty(long propertyId, PropertyRulesDto rulesDto);
        Task<List<PropertyTextDto>> GetPropertiesForCopy(long propertyId);
        Task<bool> DuplicateRulesToOtherProperties(long propertyId, IEnumerable<long> copyToPropertyIds);
    }
}
