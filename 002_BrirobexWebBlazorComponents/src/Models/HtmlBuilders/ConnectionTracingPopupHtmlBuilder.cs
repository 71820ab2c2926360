/*
 * Builds HTML fragments for a connection-tracing popup. GetPropertyHtml looks up the property's
 * text through the property service. It joins a name header, count chips, the address and industry
 * id, contact details and, outside list view, an add button. Without a BriroBex id it returns only
 * the industry id and a no-match note. Movement-group HTML is handed to MovementsGroupHtmlBuilder,
 * which receives the same service. Text taken from DTOs is HTML-encoded before it goes into the
 * markup.
 */
using System.Net;
using Newtonsoft.Json;
using BriroBex.Portable.Common.Extensions;
using BriroBex.Portable.Common.Utils;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Caches;
using Portable.Dtos.Monitor;
using Portable.Dtos.Properties;
using Portable.Dtos.MonitoredProperties;

namespace Brirobex.WebBlazor.Components.Models.HtmlBuilders;

internal class ConnectionTracingPopupHtmlBuilder
{
    private readonly IPropertyService _propertyService;

    internal ConnectionTracingPopupHtmlBuilder(IPropertyService propertyService)
    {
        _propertyService = propertyService;
    }

    internal async Task<string> GetMovementsGroupHtml(List<MovementTracingStepModel> movements,
        IMovementPropertyLocationCacheService cache,
        List<OsiPropertyOrSuggestedPropertyDto> contactDtos,
        GetMovementFormTemplateDto movementFormTemplateDto,
        TracingConnectionType connectionType)
    {
        // A new builder is made for each call, and the property service held here is passed to it
        // along with the cache, the lists and the template.
        MovementsGroupHtmlBuilder builder = new();
        return await builder.GetHtml(_propertyService, cache, movements, contactDtos, movementFormTemplateDto, connectionType);
    }

    internal async Task<string> GetPropertyHtml(MovementPropertyIdDto propertyIdDto,
        string industryIdName,
        OsiPropertyOrSuggestedPropertyDto? contactDto,
        int connectionCount,
        int minSteps,
        bool listView)
    {
        // Without an BriroBex id there is nothing to look up, so only the industry id and a no-match
        // note are shown.
        if (!propertyIdDto.BrirobexId.HasValue)
            return NoLocationSoGetIndustryIdHtml(propertyIdDto, industryIdName);

        // The result may be null. In that case the header shows the deleted label and the address
        // falls back to '-', while the industry id, stats and contact still render.
        var details = await _propertyService.GetPropertyTextById(propertyIdDto.BrirobexId.Value);

        var propertyNameHeader = GetPropertyNameHeaderHtml(details);
        var statsHtml = GetStatsHtml(connectionCount, minSteps);
        var propertyDetailsHtml = GetPropertyDetailsHtml(propertyIdDto, details);
        var propertyContactHtml = GetPropertyContactHtml(contactDto);

        // List view gets the same fragments in the same order, but without the add button.
        if (listView)
            return propertyNameHeader + statsHtml + propertyDetailsHtml + propertyContactHtml;

        var buttonHtml = GetButtonHtml(minSteps, propertyIdDto);
        return propertyNameHeader + statsHtml + propertyDetailsHtml + propertyContactHtml + buttonHtml;
    }

    private static string GetButtonHtml(int minSteps, MovementPropertyIdDto propertyIdDto)
    {
        // The DTO is serialized to JSON and then HTML-encoded so its quotes survive inside the
        // onclick attribute. The browser decodes the entities before running the handler, so
        // callCallback receives a JSON object literal.
        var propertyStr = WebUtility.HtmlEncode(JsonConvert.SerializeObject(propertyIdDto));
        // With minSteps 0 the button starts out disabled. Otherwise the inline handler disables it
        // after the first click, which blocks a second add from the same popup.
        var disabled = minSteps == 0 ? " disabled" : "";
        return $"<button id=\"add-button\" class=\"property-add mt-4\" onclick=\"callCallback({propertyStr},'addProperty');this.disabled=true;\" {disabled}>" +
               $"<div class='icon icon-plus'></div>{Resource.AddToPropertiesOfInterest}</button>";
    }

    private string GetPropertyContactHtml(OsiPropertyOrSuggestedPropertyDto? contactDto)
    {
        // The resource label is lower-cased before Capitalize is applied to it.
        var html = "<div class='popup-label mt-4'>" + Resource.PropertyContact.ToLowerInvariant().Capitalize() + ":</div>";
        // Without contact details, one '-' line replaces both the phone and the email lines.
        if (contactDto == null)
        {
            html += "<div>-</div>";
        }
        else
        {
            html += $"""

                     <div class='number'><b>{WebUtility.HtmlEncode(contactDto.ContactPhoneNumber)}</b></div>
                     <div><b>{WebUtility.HtmlEncode(contactDto.ContactEmail)}</b></div>

                     """;
        }

        return html;
    }

    private string GetPropertyDetailsHtml(MovementPropertyIdDto propertyIdDto, PropertyTextDto? propertyDetails)
    {
        // Null details and a blank address both show '-'. The industry id line is written in
        // either case, encoded as given.
        var address = string.IsNullOrWhiteSpace(propertyDetails?.Address)
            ? "-"
            : propertyDetails.Address;
        return $"""

                <div class='popup-label mt-4'>{Resource.Address}:</div>
                <div><b>{WebUtility.HtmlEncode(address)}</b></div>
                <div class='number'><b>{WebUtility.HtmlEncode(propertyIdDto.IndustryId)}</b></div>
                """;
    }

    private string GetPropertyNameHeaderHtml(PropertyTextDto? propertyDetails)
    {
        return propertyDetails != null
            ? "<div class='property-title font-bold mb-2'>" + WebUtility.HtmlEncode(propertyDetails.Name) + "</div>"
            : "<div class='popup-label mb-2'>" + Resource.Deleted + "</div>";
    }

    private string NoLocationSoGetIndustryIdHtml(MovementPropertyIdDto propertyIdDto, string industryIdName)
    {
        // A blank industry id drops both its label and its value, which leaves only the no-match
        // note.
        var industryIdHtml = string.IsNullOrWhiteSpace(propertyIdDto.IndustryId)
            ? ""
            : $"""

               <div class='popup-label'>{WebUtility.HtmlEncode(industryIdName)}:</div>
               <div class='property-title font-bold'>{WebUtility.HtmlEncode(propertyIdDto.IndustryId)}</div>

               """;
        var noMatchHtml = "<div class='popup-label mt-2'>" + Resource.DoesntMatchAnyBrirobexProperty + "</div>";
        return industryIdHtml + noMatchHtml;
    }

    private string GetStatsHtml(int connectionCount, int minSteps)
    {
        // Only the pair of zero connections and minSteps -1 suppresses the whole block. Zero
        // connections on their own still produce a chip showing 0.
        if (connectionCount == 0 && minSteps == -1)
            return "";

        var stepWord = minSteps.ToCountWithPluralisation(Resource.Step, Resource.Steps);
        // minSteps 0 leaves out the steps chip. For example, connectionCount 3 with minSteps 2
        // gives a connections chip showing 3 and a steps chip.
        var stepsColumnHtml = minSteps == 0 ? "" : $"<div class='chip'><b class='mr-1'>{stepWord}</b>{Resource.FromPropertyOfInterest}</div>";

        // The count goes in the bold element, with the singular or plural word placed after it.
        var connectionWord = StringUtils.Pluralisation(connectionCount, Resource.Connection, Resource.Connections);
        var connectionHtml = $"<div class='chip number'><b class='mr-1'>{connectionCount}</b>{connectionWord}</div>";
        return $"""

               <div class='chip-container'>
                   {connectionHtml}
                   {stepsColumnHtml}
               </div>
               """;
    }
}
