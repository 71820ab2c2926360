/*
 * Shows the company's trial status in the nav: a progress circle of days left out of the trial
 * length, an ended or days-left heading, a link to the billing tab and a column of buttons taken
 * from the trial configuration. OnInitializedAsync loads the logged-in user, fetches trial details
 * and configuration concurrently, and fills the day counters. Until it finishes, or when the
 * details come back null, BuildRenderTree emits nothing. CurrentStage turns the remaining days and
 * the configured thresholds into a stage, and both the circle's colour variant and the button list
 * are chosen from that stage.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BriroBex.Portable.Common.DataEnums;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Subscription.Trials;
using Portable.Dtos.SystemMaintenance;
using Portable.Dtos.User;
using Serilog;

namespace Brirobex.WebBlazor.Components.Nav.Widgets;

public class InTrialWidget : ComponentBase
{
    [Inject]
    private IUserService UserService { get; set; }
    [Inject]
    private ITrialService TrialService { get; set; }

    /// <summary>
    /// Stays true until OnInitializedAsync reaches its end. If the user has no active company, that
    /// method returns early and the widget is never drawn.
    /// </summary>
    private bool _loading = true;
    
    private int _remainingDays;
    private int _totalDays;
    private bool _trialExpired;
    private TrialConfigurationDto _trialConfiguration;
    /// <summary>
    /// Set only when trial details are missing. It is checked alongside _loading, so the render
    /// stays empty.
    /// </summary>
    private bool _hideWidget;
    
    
    private long _companyId;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_loading || _hideWidget)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.OpenComponent<WidgetContainer>(1);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(builder2 =>
        {
            builder2.OpenElement(3, "div");
            builder2.AddAttribute(4, "class", "d-flex gap-2 align-center");
            builder2.OpenComponent<ProgressCircular>(5);
            // The circle fills in proportion to days left: with 3 of 14 days remaining it shows
            // 3/14. After expiry _remainingDays is forced to 0, which leaves the circle empty.
            builder2.AddComponentParameter(6, "Value", (double)_remainingDays);
            builder2.AddComponentParameter(7, "Max", (double)_totalDays);
            builder2.AddComponentParameter(8, "Variant", VariantForCurrentStage);
            builder2.CloseComponent();
            builder2.AddMarkupContent(9, "\r\n            ");
            builder2.OpenElement(10, "div");
            builder2.AddAttribute(11, "class", "d-flex flex-column");
            // The two branches use separate sequence numbers (12–17 and 18–23), so Blazor's diff
            // treats the expired heading and the active heading as different frames.
            if (_trialExpired)
            {
                builder2.OpenComponent<BrirobexText>(12);
                builder2.AddComponentParameter(13, "Size", FontSize.Medium);
                builder2.AddComponentParameter(14, "Weight", FontWeight.SemiBold);
                builder2.AddComponentParameter(15, "Color", (FontColor?)FontColor.WebWhite);
                builder2.AddAttribute(16, "ChildContent", (RenderFragment)(builder3 =>
                {
                    builder3.AddContent(17, Resource.TrialEnded);
                }));
                builder2.CloseComponent();
            }
            else
            {
                builder2.OpenComponent<BrirobexText>(18);
                builder2.AddComponentParameter(19, "Size", FontSize.Medium);
                builder2.AddComponentParameter(20, "Weight", FontWeight.SemiBold);
                builder2.AddComponentParameter(21, "Color", (FontColor?)FontColor.WebWhite);
                builder2.AddAttribute(22, "ChildContent", (RenderFragment)(builder3 =>
                {
                    builder3.AddContent(23, Resource.TrialDaysLeft);
                }));
                builder2.CloseComponent();
            }

            builder2.OpenComponent<MudLink>((24));
            builder2.AddComponentParameter((25), "Href", ("settings?InternalTabRoute=Billing"));
            builder2.AddAttribute((26), "ChildContent", (RenderFragment)(builder3 =>
            {
                builder3.OpenComponent<BrirobexText>((27));
                builder3.AddComponentParameter((28), "Size", (FontSize.Small));
                builder3.AddComponentParameter((29), "Weight", (FontWeight.Regular));
                builder3.AddComponentParameter((30), "Style", ("color: var(--web-emerald-200);"));
                builder3.AddAttribute((31), "ChildContent",
                    (RenderFragment)(builder4 =>
                    {
                        builder4.AddContent((32), Resource.TrialViewPlans);
                        builder4.AddMarkupContent((33), "\r\n                        ");

                        builder4.OpenComponent<MudIcon>((34));
                        builder4.AddComponentParameter((35), "Icon", ("icon-chevron-right"));
                        builder4.AddComponentParameter((36), "Style", ("font-size: 12px; line-height: 18px;"));
                        builder4.CloseComponent();
                    }));
                builder3.CloseComponent();
            }));
            builder2.CloseComponent();
            builder2.CloseElement();
            builder2.CloseElement();
            builder2.AddMarkupContent(37, "\r\n        ");
            builder2.OpenElement(38, "div");
            builder2.AddAttribute(39, "class", "d-flex flex-column gap-2");
            // Each item reuses sequence numbers 40–45. Inside a loop that is expected, and without
            // keys the diff matches the buttons by position.
            foreach (var item in ContentForCurrentStage)
            {
                builder2.OpenComponent<WidgetButton>(40);
                // WidgetButton declares no Id parameter, so this value is captured into its
                // UserAttributes and forwarded to the MudButton.
                builder2.AddComponentParameter(41, "Id", item.Text.RemoveWhitespace());
                builder2.AddComponentParameter(42, "Icon", item.Icon);
                builder2.AddComponentParameter(43, "Href", item.Url);
                builder2.AddAttribute(44, "ChildContent", (RenderFragment)(builder3 =>
                {
                    builder3.AddContent(45, item.Text);
                }));
                builder2.CloseComponent();
            }

            builder2.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        var user = await UserService.GetLoggedInUserAsync();
        if (user.ActiveCompanyId is null)
        {
            return;
        }

        // Both requests start before either is awaited, so they run concurrently. The
        // configuration is awaited only after the details check passes.
        var trialDetailsTask = TrialService.GetTrialDetails(user.ActiveCompanyId.Value);
        var trialConfigurationTask = TrialService.GetTrialConfiguration();

        _companyId = user.ActiveCompanyId.Value;

        var trialDetails = await trialDetailsTask;

        // Null details hide the widget and log the company id. _loading also stays true, which
        // keeps the render empty either way.
        if (trialDetails is null)
        {
            _hideWidget = true;
            Log.Error("Tried to show a trial widget for company but trial details were null for {CompanyId}", _companyId);
            StateHasChanged();
            return;
        }

        _trialExpired = trialDetails.EndUtc < DateTime.UtcNow;
        // Subtracting one second and then adding one rounds partial days up. An end 2 days 1 hour
        // away leaves 2d 0h 59m 59s, which is 2 whole days, plus 1 gives 3. An end exactly 3 days
        // away leaves 2d 23h 59m 59s, so 2 + 1 also gives 3.
        _remainingDays = (trialDetails.EndUtc.AddSeconds(-1) - DateTime.UtcNow).Days + 1;
        // Truncated to whole days, so a 14.5-day trial counts as 14.
        _totalDays = (int)(trialDetails.EndUtc - trialDetails.StartUtc).TotalDays;

        // A trial that has ended or overshot shows 0 days, which keeps the circle's Value from
        // going negative.
        if (_remainingDays < 0 || _trialExpired)
        {
            _remainingDays = 0;
        }

        _trialConfiguration = await trialConfigurationTask;

        _loading = false;
        // InvokeAsync schedules the re-render on the component's dispatcher after the awaited
        // service calls.
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Picks the configured button list for the current stage. Any stage value outside the four
    /// handled ones throws ArgumentOutOfRangeException.
    /// </summary>
    private List<TrialContentItem> ContentForCurrentStage
    {
        get
        {
            return CurrentStage switch
            {
                TrialStage.Stage1 => _trialConfiguration.Stage1Content,
                TrialStage.Stage2 => _trialConfiguration.Stage2Content,
                TrialStage.Stage3 => _trialConfiguration.Stage3Content,
                TrialStage.Expired => _trialConfiguration.ExpiredContent,
                _ => throw new ArgumentOutOfRangeException()
            };
        }
    }

    private ProgressVariant VariantForCurrentStage
    {
        get
        {
            return CurrentStage switch
            {
                TrialStage.Stage1 => ProgressVariant.Green,
                TrialStage.Stage2 => ProgressVariant.Orange,
                TrialStage.Stage3 => ProgressVariant.Red,
                TrialStage.Expired => ProgressVariant.Red,
                _ => throw new ArgumentOutOfRangeException()
            };
        }
    }
    
    /// <summary>
    /// Expired is tested first, then the stage 3 threshold before the stage 2 one, so stage 3
    /// applies when both thresholds are met. With thresholds of 3 and 7, 5 days left gives Stage2,
    /// 2 days gives Stage3 and 10 gives Stage1. _trialConfiguration must already be loaded for this
    /// to work.
    /// </summary>
    private TrialStage CurrentStage
    {
        get
        {
            if (_trialExpired)
            {
                return TrialStage.Expired;
            }
            
            if (_remainingDays <= _trialConfiguration.DayRemainingToStartStage3)
            {
                return TrialStage.Stage3;
            }
        
            if (_remainingDays <= _trialConfiguration.DayRemainingToStartStage2)
            {
                return TrialStage.Stage2;
            }
        
            return TrialStage.Stage1;
        }
    }
}
