/*
 * Creates a new MonitoringCompanyOptModel with newly built Dto and PageContentDto objects and
 * copies each listed property across. Setting a property on the copy's DTOs then leaves the
 * original's unchanged. Members not listed keep their defaults. Property values are assigned
 * directly, so any reference-type value is shared between the two models. A null Dto or
 * PageContentDto on the source throws a NullReferenceException.
 */
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Models;
using Portable.Dtos.Companies;
using Portable.Dtos.Monitor.OsiDetails;

namespace Brirobex.WebBlazor.Components.Extensions;

public static class MonitoringCompanyOptModelExtensions
{
    public static MonitoringCompanyOptModel Copy(this MonitoringCompanyOptModel model) =>
        new()
        {
            Dto = new MonitoringCompanyDto
            {
                CompanyId = model.Dto.CompanyId,
                Name = model.Dto.Name,
                Approved = model.Dto.Approved,
                TurnedOnByName = model.Dto.TurnedOnByName,
                TurnedOnByCompany = model.Dto.TurnedOnByCompany,
                TurnedOnByDate = model.Dto.TurnedOnByDate,
            },
            PageContentDto = new BiosecurityOptPageHtmlDto
            {
                OptInPageHeaderHtml = model.PageContentDto.OptInPageHeaderHtml,
                OptInPageContentHtml = model.PageContentDto.OptInPageContentHtml,
                OptInPageFooterText = model.PageContentDto.OptInPageFooterText,
                OptInPageIncludeDownloadTemplateButton = model.PageContentDto.OptInPageIncludeDownloadTemplateButton,
                OptOutPageHeaderHtml = model.PageContentDto.OptOutPageHeaderHtml,
                OptOutPageContentHtml = model.PageContentDto.OptOutPageContentHtml,
                OptOutPageFooterText = model.PageContentDto.OptOutPageFooterText,
                ContactEmail = model.PageContentDto.ContactEmail,
                ContactPhone = model.PageContentDto.ContactPhone,
                CompanyLogoUrl_NonEditable = model.PageContentDto.CompanyLogoUrl_NonEditable,
            },
        };
}
