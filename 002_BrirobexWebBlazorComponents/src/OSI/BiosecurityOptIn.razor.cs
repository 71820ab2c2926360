/*
 * Renders a biosecurity opt-in panel by building the Blazor render tree by hand rather than from
 * Razor markup. The InSetup flag changes the layout: it centers and scrolls the content, drops the
 * two inline approve buttons, and adds a footer with Skip and Turn On Recording buttons. InPreview
 * fills in preview HTML and footer text from resources and always shows the download-template
 * section. The caller's Approve, DownloadTemplate and Skip actions become button click callbacks.
 * Each element carries the scoped CSS attribute so the component's isolated styles reach it.
 */
using System.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.OSI;

#nullable enable

/// <summary>
///     Blazor component for implementing Opt-In functionality.
/// </summary>
public class BiosecurityOptIn : ComponentBase
{
    /// <summary>
    /// Added as a valueless attribute on every element and inside the raw markup string, because
    /// Blazor CSS isolation rewrites the component's selectors to require this attribute; a new
    /// element without it gets none of those styles.
    /// </summary>
    private const string CssScope = "b-62udlj5ssm";

    /// <summary>
    /// Gets or sets a value indicating whether this component is in preview mode.
    /// </summary>
    [Parameter]
    public bool InPreview { get; set; }
    
    /// <summary>
    /// Gets or sets a value indicating whether this component is in setup mode.
    /// </summary>
    [Parameter]
    public bool InSetup { get; set; }

    /// <summary>
    /// Gets or sets an action to be triggered when the component is approved.
    /// </summary>
    [Parameter]
    public Action? Approve { get; set; }
    
    /// <summary>
    /// Gets or sets an action to be triggered when the download template button is clicked.
    /// </summary>
    [Parameter]
    public Action? DownloadTemplate { get; set; }
    
    /// <summary>
    /// Gets or sets an action to be triggered when the component is skipped.
    /// </summary>
    [Parameter]
    public Action? Skip { get; set; }
    
    /// <summary>
    /// Gets or sets the URL of the company logo.
    /// </summary>
    [Parameter]
    public string? CompanyLogoUrl { get; set; }
    
    /// <summary>
    /// Gets or sets the HTML content for the header section.
    /// </summary>
    [Parameter]
    public string? HeaderHtml { get; set; }
    
    /// <summary>
    /// Gets or sets the HTML content for the main content section.
    /// </summary>
    [Parameter]
    public string? ContentHtml { get; set; }
    
    /// <summary>
    /// Gets or sets the text content for the footer section.
    /// </summary>
    [Parameter]
    public string? FooterText { get; set; }
    
    /// <summary>
    /// Gets or sets a value indicating whether to include a button to download a template (commonly used for standalone manual recording requests).
    /// </summary>
    [Parameter]
    public bool IncludeDownloadTemplateButton { get; set; }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are literal constants tied to each source position so the renderer can
        // diff renders; they must stay fixed and increasing through the method, and gaps such as
        // 17 or 33 are allowed.
        builder.OpenElement(0, "div");
        // Outside setup the class string keeps a trailing space and gets no centering.
        builder.AddAttribute(1, "class", "w100 d-flex flex-column " + (InSetup ? "align-center" : string.Empty));
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "biosecurity-container");
        builder.AddAttribute(5, CssScope);

        builder.OpenElement(6, "div");
        // Outside setup this wrapper gets an empty class, so the scrolling style only applies in
        // setup.
        builder.AddAttribute(7, "class", InSetup ? "biosecurity-scrollable-content" : string.Empty);
        builder.AddAttribute(8, CssScope);

        // Top block with title, logos and header
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "turn-on-recording-block px-6 py-10 mb-4 gap-4");
        builder.AddAttribute(11, CssScope);

        builder.OpenComponent<BrirobexText>(12);
        builder.AddComponentParameter(13, "Size", FontSize.H5);
        builder.AddComponentParameter(14, "Weight", FontWeight.Bold);
        // The child content lambda writes into its own builder, so its sequence number 16 is
        // separate from the outer ones.
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(content => content.AddContent(16, Resource.TurnOnRecording)));
        builder.CloseComponent();

        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "d-flex my-4 align-center gap-3");
        builder.AddAttribute(20, CssScope);
        builder.OpenElement(21, "img");
        builder.AddAttribute(22, "class", "company-logo");
        // If CompanyLogoUrl is null, Blazor leaves out a null string attribute on an element, so
        // the img renders with no src.
        builder.AddAttribute(23, "src", CompanyLogoUrl);
        builder.AddAttribute(24, "alt", "Company Logo");
        builder.AddAttribute(25, CssScope);
        builder.CloseElement();
        // Raw markup goes into the output unchanged, so the scope attribute has to be joined into
        // each tag by hand here.
        builder.AddMarkupContent(26,
            "<img src=\"_content/Brirobex.WebBlazor.Components/images/plus_circle.svg\" alt=\"Plus Circle\" " + CssScope + ">" +
            "<img class=\"logo\" src=\"_content/Brirobex.WebBlazor.Components/images/app_icon.png\" alt=\"Brirobex logo\" " + CssScope + ">");
        builder.CloseElement();

        // For the header, preview wins: with InPreview set, the resource preview replaces any
        // HeaderHtml. HtmlDecode turns entity-encoded text back into tags, and MarkupString
        // renders it unescaped. The null fallback covers HtmlDecode returning null.
        if (InPreview)
        {
            builder.AddContent(27, new MarkupString(HttpUtility.HtmlDecode(Resource.BiosecurityOptInHeaderPreviewHtml) ?? string.Empty));
        }
        else if (!HeaderHtml.IsNullOrWhitespace())
        {
            // Outside preview, caller-supplied header HTML is decoded and injected as raw markup
            // in the same way.
            builder.AddContent(28, new MarkupString(HttpUtility.HtmlDecode(HeaderHtml)));
        }

        // This approve button appears only outside setup; in setup the footer provides the approve
        // button instead.
        if (!InSetup)
        {
            builder.OpenComponent<BrirobexButton>(29);
            // Passing this as the receiver makes the component re-render after the wrapped Action
            // runs on click.
            builder.AddComponentParameter(30, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Approve!));
            builder.AddAttribute(31, "ChildContent", (RenderFragment)(content => content.AddContent(32, Resource.TurnOnRecording)));
            builder.CloseComponent();
        }

        // Closes the top block opened with sequence 9; the main content below is its sibling.
        builder.CloseElement();

        // Main content
        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "mx-8 mx-sm-16 d-flex flex-column gap-12");
        builder.AddAttribute(36, CssScope);

        // Content reverses the header's precedence: supplied ContentHtml wins, and the preview
        // resource is only a fallback. With InPreview true and both HeaderHtml and ContentHtml
        // set, the header shows the preview resource but the content shows ContentHtml.
        if (!ContentHtml.IsNullOrWhitespace())
        {
            builder.AddContent(37, new MarkupString(HttpUtility.HtmlDecode(ContentHtml)));
        }
        else if (InPreview)
        {
            builder.AddContent(38, new MarkupString(HttpUtility.HtmlDecode(Resource.BiosecurityOptInContentPreviewHtml) ?? string.Empty));
        }

        // Preview always shows this section, even when IncludeDownloadTemplateButton is false.
        if (IncludeDownloadTemplateButton || InPreview)
        {
            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "d-flex pb-6 flex-column gap-6");
            builder.AddAttribute(41, CssScope);

            builder.OpenComponent<BrirobexText>(42);
            builder.AddComponentParameter(43, "Size", FontSize.H6);
            builder.AddComponentParameter(44, "Weight", FontWeight.Bold);
            builder.AddAttribute(45, "ChildContent", (RenderFragment)(content => content.AddContent(46, Resource.ChooseToTrackMovements)));
            builder.CloseComponent();

            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "d-flex flex-column gap-4");
            builder.AddAttribute(50, CssScope);

            builder.OpenComponent<BrirobexText>(51);
            builder.AddComponentParameter(52, "Size", FontSize.Body2);
            builder.AddComponentParameter(53, "Weight", FontWeight.Regular);
            builder.AddComponentParameter(54, "Color", (FontColor?)FontColor.Secondary);
            builder.AddAttribute(55, "ChildContent", (RenderFragment)(content => content.AddContent(56, Resource.IfManualRecordingIsPreferred)));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexButton>(58);
            builder.AddComponentParameter(59, "Type", ButtonType.Secondary);
            // The DownloadTemplate action is wired only here, so it matters only when this section
            // renders.
            builder.AddComponentParameter(60, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadTemplate!));
            builder.AddComponentParameter(61, "StartIcon", "icon-download-01");
            builder.AddAttribute(62, "ChildContent", (RenderFragment)(content => content.AddContent(63, Resource.DownloadTemplate)));
            builder.CloseComponent();

            builder.CloseElement();
            // Closes the inner column and then the section wrapper, in the reverse of their
            // opening order.
            builder.CloseElement();
        }

        // A second call-to-action block closes the main content outside setup; its negative
        // margins offset the content's horizontal margins.
        if (!InSetup)
        {
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "turn-on-recording-block mb-16 mx-n8 mx-sm-n16 pa-10 pa-sm-16 gap-8 gap-sm-16 flex-sm-row justify-space-between");
            builder.AddAttribute(66, CssScope);

            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "d-flex flex-column gap-4");
            builder.AddAttribute(69, "style", "text-align: left");
            builder.AddAttribute(70, CssScope);

            builder.OpenComponent<BrirobexText>(71);
            builder.AddComponentParameter(72, "Size", FontSize.H6);
            builder.AddComponentParameter(73, "Weight", FontWeight.Bold);
            builder.AddAttribute(74, "ChildContent", (RenderFragment)(content => content.AddContent(75, Resource.TurnOnRecording)));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexText>(77);
            builder.AddComponentParameter(78, "Size", FontSize.Body2);
            builder.AddComponentParameter(79, "Weight", FontWeight.Regular);
            builder.AddComponentParameter(80, "Color", (FontColor?)FontColor.Secondary);
            // The resource text is used only when FooterText is null and InPreview is true. An
            // empty FooterText stays empty even in preview, and a null FooterText outside preview
            // renders nothing.
            builder.AddAttribute(81, "ChildContent", (RenderFragment)(content =>
                content.AddContent(82, FooterText == null && InPreview ? Resource.DORBEDORRequestedContentEnd : FooterText)));
            builder.CloseComponent();

            builder.CloseElement();

            builder.OpenElement(84, "div");
            builder.AddAttribute(85, "class", "d-flex flex-column align-self-start align-self-sm-auto");
            builder.AddAttribute(86, CssScope);
            builder.OpenComponent<BrirobexButton>(87);
            // Same Approve action as the top button, so both buttons lead to the same handler.
            builder.AddComponentParameter(88, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Approve!));
            builder.AddAttribute(89, "ChildContent", (RenderFragment)(content => content.AddContent(90, Resource.TurnOnRecording)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        // These three closes end the main content, the scrollable wrapper and the container, in
        // that order, leaving only the outermost div open.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Setup footer
        if (InSetup)
        {
            // The setup footer sits after the scrollable wrapper but inside the outermost div, so
            // it is not part of the scrolled content.
            builder.OpenElement(91, "div");
            builder.AddAttribute(92, "class", "pa-8 d-flex justify-center biosecurity-footer");
            builder.AddAttribute(93, CssScope);

            builder.OpenElement(94, "div");
            builder.AddAttribute(95, "class", "d-flex justify-end biosecurity-footer-width");
            builder.AddAttribute(96, CssScope);

            builder.OpenComponent<BrirobexButton>(97);
            builder.AddComponentParameter(98, "Type", ButtonType.Secondary);
            // Skip is wired only in setup; outside setup there is no way to trigger it.
            builder.AddComponentParameter(99, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Skip!));
            builder.AddAttribute(100, "ChildContent", (RenderFragment)(content => content.AddContent(101, Resource.Skip)));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexButton>(103);
            // Class "ml-4" spaces the approve button from the Skip button to its left.
            builder.AddComponentParameter(104, "Class", "ml-4");
            builder.AddComponentParameter(105, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Approve!));
            builder.AddAttribute(106, "ChildContent", (RenderFragment)(content => content.AddContent(107, Resource.TurnOnRecording)));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        // Closes the outermost div opened with sequence 0, balancing every open in both the setup
        // and non-setup paths.
        builder.CloseElement();
    }
}
