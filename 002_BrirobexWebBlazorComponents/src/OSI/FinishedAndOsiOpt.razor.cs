/*
 * Renders the completion screen at the end of a setup or join flow: a check icon, a header and
 * sub-header picked from the Type parameter, an optional extra line or two, a button back to the
 * app root and, for SetupFinished only, a "what next" section with two cards. BuildRenderTree
 * builds all the markup by hand and reads HeaderText and SubHeaderText, which map Type to resource
 * strings through GetHeaderText and GetSubHeaderText. The only mutable state is _downloading.
 * DownloadOnePager sets it while it fetches a bundled PDF and hands it to a JS download wrapper,
 * and BuildRenderTree reads it to swap the download button for a spinner.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Text;

using Brirobex.WebShared.Enums;
using BriroBex.Portable.Common.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.OSI;

/// <summary>
/// Builds its output in the overridden BuildRenderTree rather than from markup, so every element,
/// component and parameter below is written out by hand with its own sequence number.
/// </summary>
public class FinishedAndOsiOpt : ComponentBase
{
    /// <summary>
    /// True only between the first and last statements of DownloadOnePager. While it is set,
    /// BuildRenderTree renders a spinner in place of the download button, so that button cannot be
    /// clicked again until the download ends.
    /// </summary>
    private bool _downloading;

    [Parameter]
    public FinishedType Type { get; set; }

    /// <summary>
    /// Has no real default. It is only read in the RequestedToJoin branch of BuildRenderTree, so
    /// callers using other types can leave it unset.
    /// </summary>
    [Parameter]
    public string RequestingToJoinCompanyName { get; set; } = null!;

    [Inject]
    private IJSRuntime Js { get; set; } = null!;

    [Inject]
    private HttpClient HttpClient { get; set; } = null!;

    [Inject]
    private NavigationManager NavManager { get; set; } = null!;

    [Inject]
    private IMonitorService MonitorService { get; set; } = null!;

    [Inject]
    private IUserService UserService { get; set; } = null!;

    /// <summary>
    /// Both texts are recomputed on every render, so a new Type value from the parent shows up on
    /// the next render with no cached copy to refresh.
    /// </summary>
    private string HeaderText => GetHeaderText(Type);
    private string SubHeaderText => GetSubHeaderText(Type);

    /// <summary>
    /// The sequence numbers are constants, and each is used once across all branches (20–25 for
    /// NoBiosecurity, 26–37 for RequestedToJoin, 46–145 for SetupFinished). Blazor's diff matches
    /// frames between renders by these numbers, so new content needs fresh numbers rather than
    /// reused or computed ones.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Outer column wrapper for three blocks in order: the message block, the go-home button
        // row and, only for SetupFinished, the what-next section.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "h100 w100 d-flex flex-column");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "biosecurity-container mt-8 mt-md-13");

        builder.OpenComponent<FeatureIcon>(4);
        builder.AddComponentParameter(5, "Icon", "icon-check-circle");
        builder.AddComponentParameter(6, "Color", IconColor.Success);
        builder.AddComponentParameter(7, "Class", "mb-3");
        builder.CloseComponent();

        builder.OpenComponent<BrirobexText>(8);
        builder.AddComponentParameter(9, "Size", FontSize.DisplayXs);
        builder.AddComponentParameter(10, "Weight", FontWeight.Bold);
        builder.AddComponentParameter(11, "Color", FontColor.Gray900);
        // The lambda reads HeaderText when the child text component runs the fragment, not at this
        // line, so it always uses the current Type.
        builder.AddAttribute(12, "ChildContent", (RenderFragment)(content => content.AddContent(13, HeaderText)));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexText>(14);
        builder.AddComponentParameter(15, "Size", FontSize.TextLg);
        builder.AddComponentParameter(16, "Weight", FontWeight.Regular);
        builder.AddComponentParameter(17, "Color", FontColor.Gray600);
        builder.AddAttribute(18, "ChildContent", (RenderFragment)(content => content.AddContent(19, SubHeaderText)));
        builder.CloseComponent();

        // Extra body lines depend on Type. NoBiosecurity gets one tagline, RequestedToJoin gets
        // the company name and then a note, and every other type gets nothing beyond the
        // sub-header.
        if (Type == FinishedType.NoBiosecurity)
        {
            builder.OpenComponent<BrirobexText>(20);
            builder.AddComponentParameter(21, "Size", FontSize.TextLg);
            builder.AddComponentParameter(22, "Weight", FontWeight.Regular);
            builder.AddComponentParameter(23, "Color", FontColor.Gray600);
            builder.AddAttribute(24, "ChildContent", (RenderFragment)(content => content.AddContent(25, Resource.TheDigitalToolkitForFarmsGrowsersAndContractors)));
            builder.CloseComponent();
        }
        else if (Type == FinishedType.RequestedToJoin)
        {
            // The company name is set semi-bold, unlike the regular-weight lines around it, and
            // sits between the sub-header and the note that follows.
            builder.OpenComponent<BrirobexText>(26);
            builder.AddComponentParameter(27, "Size", FontSize.TextLg);
            builder.AddComponentParameter(28, "Weight", FontWeight.SemiBold);
            builder.AddComponentParameter(29, "Color", FontColor.Gray600);
            builder.AddAttribute(30, "ChildContent", (RenderFragment)(content => content.AddContent(31, RequestingToJoinCompanyName)));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexText>(32);
            builder.AddComponentParameter(33, "Size", FontSize.TextLg);
            builder.AddComponentParameter(34, "Weight", FontWeight.Regular);
            builder.AddComponentParameter(35, "Color", FontColor.Gray600);
            builder.AddAttribute(36, "ChildContent", (RenderFragment)(content => content.AddContent(37, Resource.OnceAcceptedYoullBeAbleToCreatePropertiesAndConnectWithYourTeam)));
            builder.CloseComponent();
        }

        // Closes the biosecurity-container opened at sequence 2.
        builder.CloseElement();

        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "my-9 d-flex justify-center flex-grow-1");

        builder.OpenComponent<BrirobexButton>(40);
        // Creating the callback with this as receiver makes Blazor re-render this component after
        // GoHome returns, as with any handler created this way.
        builder.AddComponentParameter(41, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GoHome));
        builder.AddComponentParameter(42, "Size", ButtonSize.Lg);
        builder.AddComponentParameter(43, "EndIcon", "icon-arrow-right");
        builder.AddAttribute(44, "ChildContent", (RenderFragment)(content => content.AddContent(45, Resource.GoToBrirobex)));
        builder.CloseComponent();

        builder.CloseElement();

        // Only SetupFinished adds this section: a text slot with a title and two tips, then a card
        // for sharing with visitors and a card pointing to more information.
        if (Type == FinishedType.SetupFinished)
        {
            builder.OpenElement(46, "div");
            builder.AddAttribute(47, "Class", "whats-next-container my-8");

            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "slot");

            builder.OpenComponent<BrirobexText>(50);
            builder.AddComponentParameter(51, "Size", FontSize.DisplayXs);
            builder.AddComponentParameter(52, "Weight", FontWeight.SemiBold);
            builder.AddComponentParameter(53, "Color", FontColor.Gray900);
            builder.AddAttribute(54, "ChildContent", (RenderFragment)(content => content.AddContent(55, Resource.WhatNext)));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexText>(56);
            builder.AddComponentParameter(57, "Size", FontSize.TextLg);
            builder.AddComponentParameter(58, "Weight", FontWeight.Regular);
            builder.AddComponentParameter(59, "Color", FontColor.Gray600);
            builder.AddComponentParameter(60, "Class", "mt-5");
            builder.AddAttribute(61, "ChildContent", (RenderFragment)(content => content.AddContent(62, Resource.TurnOnRecordingTips1)));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexText>(63);
            builder.AddComponentParameter(64, "Size", FontSize.TextLg);
            builder.AddComponentParameter(65, "Weight", FontWeight.Regular);
            builder.AddComponentParameter(66, "Color", FontColor.Gray600);
            builder.AddComponentParameter(67, "Class", "mt-10");
            builder.AddAttribute(68, "ChildContent", (RenderFragment)(content => content.AddContent(69, Resource.TurnOnRecordingTips2)));
            builder.CloseComponent();

            builder.CloseElement();

            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "slot");
            builder.OpenElement(72, "div");
            builder.AddAttribute(73, "class", "card");

            builder.OpenComponent<SquareFeatureIcon>(74);
            builder.AddComponentParameter(75, "Icon", "icon-users-01");
            builder.AddComponentParameter(76, "Class", "mb-3");
            builder.CloseComponent();

            builder.OpenComponent<BrirobexText>(77);
            builder.AddComponentParameter(78, "Size", FontSize.TextXl);
            builder.AddComponentParameter(79, "Weight", FontWeight.SemiBold);
            builder.AddComponentParameter(80, "Color", FontColor.Gray900);
            builder.AddComponentParameter(81, "Class", "mt-12 mt-md-16");
            builder.AddAttribute(82, "ChildContent", (RenderFragment)(content => content.AddContent(83, Resource.ShareToVisitors)));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexText>(84);
            builder.AddComponentParameter(85, "Size", FontSize.TextMd);
            builder.AddComponentParameter(86, "Weight", FontWeight.Regular);
            builder.AddComponentParameter(87, "Color", FontColor.Gray600);
            builder.AddComponentParameter(88, "Class", "mt-2");
            builder.AddAttribute(89, "ChildContent", (RenderFragment)(content => content.AddContent(90, Resource.ShareToVisitorsMessage)));
            builder.CloseComponent();

            builder.OpenElement(91, "div");
            builder.AddAttribute(92, "class", "mt-5");

            // Chooses between spinner and button on each render from _downloading.
            // DownloadOnePager forces the renders that flip between them.
            if (_downloading)
            {
                builder.OpenElement(93, "div");
                builder.AddAttribute(94, "class", "downloading-wrap");
                builder.OpenComponent<CssLoadingSpinner>(95);
                builder.AddComponentParameter(96, "Size", FontSize.TextXl);
                builder.AddComponentParameter(97, "Color", "var(--web-emerald-700)");
                builder.CloseComponent();
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<BrirobexButton>(98);
                builder.AddComponentParameter(99, "Type", ButtonType.PrimaryLink);
                builder.AddComponentParameter(100, "Size", ButtonSize.Lg);
                builder.AddComponentParameter(101, "IconSize", ButtonSize.Md);
                builder.AddComponentParameter(102, "EndIcon", "icon-download-01");
                // DownloadOnePager returns a Task, so the callback awaits the whole fetch-and-save
                // sequence rather than firing and forgetting it.
                builder.AddComponentParameter(103, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadOnePager));
                builder.AddAttribute(104, "ChildContent", (RenderFragment)(buttonContent =>
                {
                    buttonContent.OpenComponent<BrirobexText>(105);
                    buttonContent.AddComponentParameter(106, "Size", FontSize.TextMd);
                    buttonContent.AddComponentParameter(107, "Weight", FontWeight.SemiBold);
                    buttonContent.AddComponentParameter(108, "Color", FontColor.Emerald700);
                    buttonContent.AddAttribute(109, "ChildContent", (RenderFragment)(content => content.AddContent(110, Resource.DownloadOnePager)));
                    buttonContent.CloseComponent();
                }));
                builder.CloseComponent();
            }

            // These three closes end the mt-5 wrapper, the card and the slot, in that order.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(111, "div");
            builder.AddAttribute(112, "class", "slot");
            builder.OpenElement(113, "div");
            builder.AddAttribute(114, "class", "card");

            builder.OpenComponent<SquareFeatureIcon>(115);
            builder.AddComponentParameter(116, "Icon", "icon-help-circle");
            builder.AddComponentParameter(117, "Class", "mb-3");
            builder.CloseComponent();

            builder.OpenComponent<BrirobexText>(118);
            builder.AddComponentParameter(119, "Size", FontSize.TextXl);
            builder.AddComponentParameter(120, "Weight", FontWeight.SemiBold);
            builder.AddComponentParameter(121, "Color", FontColor.Gray900);
            builder.AddComponentParameter(122, "Class", "mt-12 mt-md-16");
            builder.AddAttribute(123, "ChildContent", (RenderFragment)(content => content.AddContent(124, Resource.FindOutMore)));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexText>(125);
            builder.AddComponentParameter(126, "Size", FontSize.TextMd);
            builder.AddComponentParameter(127, "Weight", FontWeight.Regular);
            builder.AddComponentParameter(128, "Color", FontColor.Gray600);
            builder.AddComponentParameter(129, "Class", "mt-2");
            builder.AddAttribute(130, "ChildContent", (RenderFragment)(content => content.AddContent(131, Resource.TurningOnRecordingMoreInfo)));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexButton>(132);
            builder.AddComponentParameter(133, "Type", ButtonType.PrimaryLink);
            builder.AddComponentParameter(134, "Size", ButtonSize.Lg);
            builder.AddComponentParameter(135, "IconSize", ButtonSize.Md);
            builder.AddComponentParameter(136, "EndIcon", "icon-arrow-right");
            // A relative path with no leading slash, passed as-is to the button component.
            builder.AddComponentParameter(137, "Href", "biosecurity/info");
            builder.AddComponentParameter(138, "Class", "mt-5");
            builder.AddAttribute(139, "ChildContent", (RenderFragment)(buttonContent =>
            {
                buttonContent.OpenComponent<BrirobexText>(140);
                buttonContent.AddComponentParameter(141, "Size", FontSize.TextMd);
                buttonContent.AddComponentParameter(142, "Weight", FontWeight.SemiBold);
                buttonContent.AddComponentParameter(143, "Color", FontColor.Emerald700);
                buttonContent.AddAttribute(144, "ChildContent", (RenderFragment)(content => content.AddContent(145, Resource.GoToBiosecurity)));
                buttonContent.CloseComponent();
            }));
            builder.CloseComponent();

            // Closes the card and the slot of the second card, then the what-next container.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        // Closes the outer column wrapper from sequence 0, which every branch shares.
        builder.CloseElement();
    }

    /// <summary>
    /// Moves to the app root inside the running app without a full page reload. Because replace is
    /// false, a history entry is added and Back returns to this screen.
    /// </summary>
    private void GoHome()
    {
        NavManager.NavigateTo("/", replace: false, forceLoad: false);
    }

    /// <summary>
    /// Runs in a fixed order: raise the flag and render, fetch the PDF bytes, create the JS
    /// wrapper, save under a fixed file name, then clear the flag and render again. The first
    /// render has to happen before the fetch, or the spinner would not show until after the slow
    /// part.
    /// </summary>
    private async Task DownloadOnePager()
    {
        _downloading = true;
        // Going through InvokeAsync makes StateHasChanged run on the renderer's context, and
        // awaiting it lets the spinner render before the HTTP request starts.
        await InvokeAsync(StateHasChanged);

        try
        {
            // The whole PDF is read into memory before anything is saved. If this call throws, the
            // finally block below still clears _downloading and brings the button back.
            var file = await HttpClient.GetByteArrayAsync("_content/Brirobex.WebBlazor.Components/pdf/check_in_with_biosecurity_movements.pdf");
            // A new wrapper is created on each click, and its creation is awaited before saving.
            var downloadFileWrapper = await DownloadFileWrapper.CreateInstance(Js);
            // The saved file name is fixed here and does not depend on the file name in the fetch
            // path above.
            await downloadFileWrapper.DownloadAs("Check-in with biosecurity movements.pdf", file);
        }
        finally
        {
            // Cleared once the save call returns or any step fails, so the button always comes
            // back.
            _downloading = false;
            // This second render takes away the spinner and brings the download button back.
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// Five types share the generic "finished" header and SetupFinished has its own. Each case
    /// returns directly, so the switch has no fall-through past a return.
    /// </summary>
    private string GetHeaderText(FinishedType type)
    {
        switch (type)
        {
            case FinishedType.NoBiosecurity:
            case FinishedType.RequestedToJoin:
            case FinishedType.FinishSetupLater:
            case FinishedType.Contributed:
            case FinishedType.CompanyAdminFinishSetupLater:
            {
                return Resource.FinishedExclamationMark;
            }
            case FinishedType.SetupFinished:
            {
                return Resource.ThanksForJoiningMovement;
            }
        }

        // Reached only for a Type value not listed above, such as an int cast to the enum. The
        // header then renders empty instead of throwing.
        return string.Empty;
    }

    /// <summary>
    /// Maps each of the six known types to its own sub-header, with the same empty-string fallback
    /// as GetHeaderText. A new enum member needs a case in both methods, or its sub-header will
    /// render empty.
    /// </summary>
    private string GetSubHeaderText(FinishedType type)
    {
        switch (type)
        {
            case FinishedType.NoBiosecurity:
            {
                return Resource.WelcomeToBrirobex;
            }
            case FinishedType.RequestedToJoin:
            {
                return Resource.WeveSentARequestForYouToJoinThisUserInBrirobex;
            }
            case FinishedType.FinishSetupLater:
            {
                return Resource.YouCanCompleteYourSetupLater;
            }
            case FinishedType.Contributed:
            {
                return Resource.YoureHelpingYourIndustryToBetterManageBiosecurityRisks;
            }
            case FinishedType.CompanyAdminFinishSetupLater:
            {
                return Resource.YouCanCompleteYourSetupAndTurnOnRecordingLater;
            }
            case FinishedType.SetupFinished:
            {
                return Resource.ThanksForJoiningMovementMessage;
            }
        }

        return string.Empty;
    }
}
