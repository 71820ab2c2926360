/*
 * Loads and saves a property's check-in questions and copies them to other properties. Loading
 * returns CheckInQuestionDto items, but saving takes CheckInQuestionModel items, so callers
 * convert between the two.
 */
using Brirobex.WebBlazor.Components.Models.Properties.Questions;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Properties;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services
{
    public interface IQuestionService
    {
        Task<List<CheckInQuestionDto>> GetCheckInQuestionsForProperty(long propertyId);
        Task<bool> SaveCheckInQuestionsForProperty(long propertyId, List<CheckInQuestionModel> questions);

        Task<List<PropertyTextDto>> GetPropertiesForCopy(long propertyId);
        
        Task<bool> DuplicateQuestionsToOtherProperties(long propertyId, IEnumerable<long> copyToPropertyIds);
    }
}
