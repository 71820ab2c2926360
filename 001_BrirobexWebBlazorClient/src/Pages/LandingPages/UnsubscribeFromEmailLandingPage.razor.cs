/*
 * Serves the /emails/unsubscribe link by reading authCode, userId and emailType from the query
 * string and rendering UnsubscribeLandingPageTemplate. The template gets two subtitles picked by
 * the email type, plus a callback that, when invoked, sends an opt-out request for that type
 * through IUserService.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Templates;

namespace Brirobex.WebBlazor.Client.Pages.LandingPages;

[Layout(typeof(EmptyAnonymousLayout))]
[Route("/emails/unsubscribe")]
public class UnsubscribeFromEmailLandingPage : ComponentBase
{
    [Parameter]
    [SupplyParameterFromQuery(Name = "authCode")]
    public string AuthCode { get; set; }

    [Parameter]
    [SupplyParameterFromQuery(Name = "userId")]
    public long UserId { get; set; }
    
    [Parameter]
    [SupplyParameterFromQuery(Name = "emailType")]
    public int EmailTypeValue { get; set; }

    /// <summary>
    /// The cast does not check the number, so an emailType value that matches no enum member still
    /// passes through and reaches the default arms of the subtitle switches.
    /// </summary>
    private EmailSubscriptionType EmailType => (EmailSubscriptionType) EmailTypeValue;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<UnsubscribeLandingPageTemplate>(0);
        builder.AddComponentParameter(1, "Subtitle", Subtitle);
        builder.AddComponentParameter(2, "SubtitleSuccess", SubtitleSuccess);
        builder.AddComponentParameter(3, "OnUnsubscribe", EventCallback.Factory.Create(this, UpdateSubscription));
        builder.CloseComponent();
    }

    private async Task UpdateSubscription()
    {
        // OptOut is always true, so this page can only unsubscribe and never re-subscribe.
        var dto = new UpdateEmailSubscriptionDto
        {
            UserId = UserId,
            AuthCode = AuthCode,
            OptOut = true,
            SubscriptionType = EmailType
        };

        await UserService.UpdateEmailSubscription(dto);
    }

    /// <summary>
    /// Any type other than the two handled here, including an unmatched number, yields an empty
    /// subtitle rather than an error.
    /// </summary>
    private string Subtitle => EmailType switch
    {
        EmailSubscriptionType.WeeklyReport => Resource.WeeklyReportUnsubscribeCheckSubtitle,
        EmailSubscriptionType.TaskAssignment => Resource.TaskAssignmentUnsubscribeSubtitle,
        _ => string.Empty
    };

    private string SubtitleSuccess => EmailType switch
    {
        EmailSubscriptionType.WeeklyReport => Resource.WeeklyReportUnsubscribedSuccessfullySubtitle,
        EmailSubscriptionType.TaskAssignment => Resource.TaskAssignmentUnsubscribedSuccessfullySubtitle,
        _ => string.Empty
    };
    
    [Inject]
    private IUserService UserService { get; set; }
}
