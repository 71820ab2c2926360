/*
 * Reads and saves a property's check-in questions and copies them to other properties through the
 * property-questions API routes. Saving converts the models with ToEditDtoList before posting.
 * Every method except GetPropertiesForCopy passes its result to the error service.
 */
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Models.Properties.Questions;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Properties;


namespace Brirobex.WebBlazor.Client.Services
{
    public class QuestionService : IQuestionService
    {
        private readonly IHttpService _httpService;
        private readonly IErrorService _errorService;

        public QuestionService(IHttpService httpService, IErrorService errorService)
        {
            _httpService = httpService;
            _errorService = errorService;
        }

        public async Task<List<CheckInQuestionDto>> GetCheckInQuestionsForProperty(long propertyId)
        {
            var apiResult = await _httpService.Get<List<CheckInQuestionDto>>(ApiRoutes.PropertyQuestions.GetQuestions(propertyId), true);
            _errorService.HandleAnyErrors(apiResult);
            return apiResult.Content;
        }

        public async Task<bool> SaveCheckInQuestionsForProperty(long propertyId, List<CheckInQuestionModel> questions)
        {
            // The models are turned into edit DTOs by ToEditDtoList before the request is sent.
            var apiResult = await _httpService.Post<bool>(ApiRoutes.PropertyQuestions.UpdateQuestions(propertyId), questions.ToEditDtoList());
            _errorService.HandleAnyErrors(apiResult);
            return apiResult.Content;
        }

        public async Task<List<PropertyTextDto>> GetPropertiesForCopy(long propertyId)
        {
            var apiResult = await _httpService.Get<List<PropertyTextDto>>(ApiRoutes.PropertyQuestions.GetPropertiesForQuestionsCopy(propertyId), true);
            // The content is returned as received, with no empty-list fallback.
            return apiResult.Content;
        }

        public async Task<bool> DuplicateQuestionsToOtherProperties(long propertyId, IEnumerable<long> copyToPropertyIds)
        {
            // The ids are materialised with ToList before posting, so the sequence is enumerated
            // once, here.
            var apiResult = await _httpService.Post<bool>(ApiRoutes.PropertyQuestions.CopyQuestionsToProperties(propertyId), copyToPropertyIds.ToList());
            _errorService.HandleAnyErrors(apiResult);
            return apiResult.Content;
        }
    }
}
