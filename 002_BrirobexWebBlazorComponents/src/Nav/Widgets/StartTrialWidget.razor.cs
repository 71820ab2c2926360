/*
 * Offers to start a trial. Once OnInitializedAsync has read the configured trial length, the
 * widget renders a full progress circle, a heading, a line formatted with the day count and a
 * submit button inside an EditForm. Clicking the button runs StartTrial, which reads the logged-in
 * user, starts the trial for the active company, refreshes the cached user and then raises the
 * subscription-changed notification through CompanyService. When no company is active it reports
 * an error code instead. Until the configuration arrives, BuildRenderTree emits nothing.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.SystemMaintenance;
using ButtonType = MudBlazor.ButtonType;

namespace Brirobex.WebBlazor.Components.Nav.Widgets;

public class StartTrialWidget : ComponentBase
{
    [Inject]
    private ICompanyService CompanyService { get; set; }
    [Inject]
    private IErrorService ErrorService { get; set; }
    [Inject]
    private IUserService UserService { get; set; }
    [Inject]
    private ITrialService TrialService { get; set; }
    
    /// <summary>
    /// Keeps the render empty until _totalTrialDays has been read from the trial configuration.
    /// </summary>
    private bool _loading = true;
    private int _totalTrialDays;
    /// <summary>
    /// A bare object gives the EditForm a non-null Model. The form's content is only the button, so
    /// there is nothing to bind.
    /// </summary>
    private object _model = new object();
    
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_loading)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.OpenComponent<WidgetContainer>(1);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(builder2 =>
        {
            builder2.OpenElement(3, "div");
            builder2.AddAttribute(4, "class", "d-flex gap-2 align-center");

            builder2.OpenComponent<ProgressCircular>((5));
            // Value and Max are both the full trial length, so the circle is drawn full before any
            // day has been used.
            builder2.AddComponentParameter((6), "Value", ((double)_totalTrialDays));
            builder2.AddComponentParameter((7), "Max", ((double)_totalTrialDays));
            builder2.AddComponentParameter((8), "Variant", (ProgressVariant.Green));
            builder2.CloseComponent();
            builder2.AddMarkupContent((9), "\r\n            ");
            builder2.OpenElement((10), "div");
            builder2.AddAttribute((11), "class", ("d-flex flex-column"));

            builder2.OpenComponent<BrirobexText>((12));
            builder2.AddComponentParameter((13), "Size", (FontSize.Medium));
            builder2.AddComponentParameter((14), "Weight", (FontWeight.SemiBold));
            builder2.AddComponentParameter((15), "Color", ((FontColor?)FontColor.WebWhite));
            builder2.AddComponentParameter((16), "Style", ("white-space: pre-line"));
            builder2.AddAttribute((17), "ChildContent",
                (RenderFragment)(builder3 => { builder3.AddContent((18), Resource.TrialTryBrirobex); }));
            builder2.CloseComponent();
            builder2.AddMarkupContent((19), "\r\n                ");
            builder2.OpenComponent<BrirobexText>((20));
            builder2.AddComponentParameter((21), "Size", (FontSize.Small));
            builder2.AddComponentParameter((22), "Weight", (FontWeight.Regular));
            builder2.AddComponentParameter((23), "Style", ("color: var(--web-emerald-200);"));
            builder2.AddAttribute((24), "ChildContent", (RenderFragment)(builder3 =>
            {
                // The resource string is formatted with the day count as argument 0, for example
                // 14 for a 14-day configuration.
                builder3.AddContent((25), string.Format(Resource.TrialGetStarted, _totalTrialDays));
            }));
            builder2.CloseComponent();
            builder2.CloseElement();
            builder2.CloseElement();

            builder2.AddMarkupContent((26), "\r\n\r\n        \r\n        ");
            builder2.OpenComponent<EditForm>((27));
            builder2.AddComponentParameter((28), "class", ("start-trial-btn"));
            builder2.AddComponentParameter((29), "Model", (_model));
            builder2.AddAttribute((30), "ChildContent",
                (RenderFragment<EditContext>)((context) => (builder3) =>
                {
                    builder3.OpenComponent<WidgetButton>((31));
                    // StartTrial is attached as the button's OnClick, and WidgetButton forwards it
                    // to MudButton as a MouseEventArgs callback.
                    builder3.AddComponentParameter((32), "OnClick",
                        (EventCallback)EventCallback.Factory.Create(this, StartTrial));
                    builder3.AddComponentParameter((33), "ButtonType", ButtonType.Submit);
                    builder3.AddAttribute((34), "ChildContent", (RenderFragment)(builder4 =>
                    {
                        builder4.AddContent((35), Resource.TrialStartNew);
                    }));
                    builder3.CloseComponent();
                }));
            builder2.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        
        var config = await TrialService.GetTrialConfiguration();
        _totalTrialDays = config.TrialLength;
        
        _loading = false;
        await InvokeAsync(StateHasChanged);
    }
    
    private async Task StartTrial()
    {
        var user = await UserService.GetLoggedInUserAsync();
        // Without an active company nothing is started, and the error service receives a specific
        // error code instead.
        if (user.ActiveCompanyId is not null)
        {
            await TrialService.StartTrial(user.ActiveCompanyId.Value);
            // The cached user is refreshed after the trial starts and before the
            // subscription-change notification is sent.
            await UserService.RefreshCachedUser();
            CompanyService.SendSubscriptionChanged();
        }
        else
        {
            ErrorService.RaiseError(ErrorCode.StartTrialFailedNoActiveCompany);
        }
    }
}
