/*
 * Renders a card for one suggested property and passes approve or reject clicks to the parent
 * through callbacks carrying TargetProperty. It also builds a localized reason text from the
 * property's first reason, filling placeholders with the admin property name and sometimes the
 * industry name.
 */
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Models.Properties;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.OSI;
public partial class LinkSuggestedPropertyCard : ComponentBase
{
    [Parameter]
    public EventCallback<SuggestedPropertyModel> OnApprove { get; set; }

    [Parameter]
    public EventCallback<SuggestedPropertyModel> OnReject { get; set; }

    [Parameter]
    public SuggestedPropertyModel TargetProperty { get; set; }

    [Parameter]
    public string Class { get; set; }

    private void Approve()
    {
        OnApprove.InvokeAsync(TargetProperty);
    }

    private void Reject()
    {
        OnReject.InvokeAsync(TargetProperty);
    }

    private string GetReasonStringForModel()
    {
        // Only the first reason is used; a null Dto, null Reasons or an empty list all give null
        // and show Unknown.
        var reason = TargetProperty.Dto?.Reasons?.FirstOrDefault();

        if (reason == null)
        {
            return Resource.Unknown;
        }

        // Each localized description serves as a format string: new-property types take no
        // arguments, existing-property types take the admin name as {0}, and the change-can type
        // adds the industry name as {1}.
        switch (reason.ReasonType)
        {
            case BriroBex.Portable.Common.DataEnums.SuggestedPropertyReasonType.NewPropertyOSI:
            case BriroBex.Portable.Common.DataEnums.SuggestedPropertyReasonType.NewPropertyUser:
                return EnumExtensions.GetLocalizedDescription(reason.ReasonType);
            case BriroBex.Portable.Common.DataEnums.SuggestedPropertyReasonType.ExistingPropertyDataEntrySheet:
            case BriroBex.Portable.Common.DataEnums.SuggestedPropertyReasonType.ExistingPropertyEGG:
            case BriroBex.Portable.Common.DataEnums.SuggestedPropertyReasonType.ExistingPropertyMiningEvent:
                return string.Format(EnumExtensions.GetLocalizedDescription(reason.ReasonType), TargetProperty.AdminPropertyName);
            case BriroBex.Portable.Common.DataEnums.SuggestedPropertyReasonType.ExistingPropertyCompleteChangeCanTxn:
                return string.Format(EnumExtensions.GetLocalizedDescription(reason.ReasonType), TargetProperty.AdminPropertyName, TargetProperty.CompanyIndustryIdName);
            // Reason types not listed show the same text as a missing reason.
            default:
                return Resource.Unknown;
        }
    }

}
