/*
 * Carries the ids and contact details needed to turn a suggested property into a monitored one:
 * suggestion, user, suggesting company, property and industry id.
 */
namespace Portable.Dtos.MonitoredProperties;

public class ConvertSuggestionToMonitorDto
{
    /// <summary>
    /// Leaves every property at its default value so each can be set afterwards.
    /// </summary>
    public ConvertSuggestionToMonitorDto()
    {
    }

    /// <summary>
    /// Copies each argument into the matching property.
    /// </summary>
    public ConvertSuggestionToMonitorDto(long suggestionId, long userId, string email, string phone, long suggestingCompanyId,
        long propertyId, string industryId)
    {
        SuggestionId = suggestionId;
        UserId = userId;
        Email = email;
        Phone = phone;
        SuggestingCompanyId = suggestingCompanyId;
        PropertyId = propertyId;
        IndustryId = industryId;
    }

    public long SuggestionId { get; set; }
    public long UserId { get; set; }
    public string Email { get; set; }
    public string Phone { get; set; }
    public long SuggestingCompanyId { get; set; }
    public long PropertyId { get; set; }
    public string IndustryId { get; set; }
}
