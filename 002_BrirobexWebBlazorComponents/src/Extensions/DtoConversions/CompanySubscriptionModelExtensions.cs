/*
 * Maps a company's subscription details into an editable model and turns the edited model back
 * into an update request. Each direction returns null for a null input.
 */
using Brirobex.WebBlazor.Components.Models.Companies;
using Portable.Dtos.Subscription;
using System.Linq;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions
{
    internal static class CompanySubscriptionModelExtensions
    {
        public static CompanySubscriptionModel ToModel(this CompanySubscriptionDetailsDto subscriptionDetailsDto)
        {
            if (subscriptionDetailsDto is null)
            {
                return null;
            }

            return new CompanySubscriptionModel
            {
                PropertySubscriptionLevel = subscriptionDetailsDto.PropertySubscriptionLevel,
                Properties = subscriptionDetailsDto.Properties.Select(p => new PropertySubscriptionModel(p.Id, p.Name, p.IsPaid)).ToList()
            };
        }

        public static CompanyPropertiesSubscriptionUpdateDto ToDto(this IEditableCompanySubscriptionModel model)
        {
            if (model is null)
            {
                return null;
            }

            return new CompanyPropertiesSubscriptionUpdateDto
            {
                PropertySubscriptionLevel = model.PropertySubscriptionLevel,
                PropertiesIsPaidToUpdate = model.Properties.Select(p => new PropertyPaidStatusDto { Id = p.Id, Name = p.Name, IsPaid = p.IsPaid }).ToList()
            };
        }
    }
}
