/*
 * Builds a page that edits one company's OSI content: the invite email slug, the app prompt text,
 * the industry id name and notes hint, and the header, content and footer of the opt-in and
 * opt-out web pages. The markup is built by hand in BuildRenderTree and its helpers, which use
 * regions so that each helper can reuse its own sequence numbers. OnInitializedAsync and Refresh
 * load the values through MonitorService into the fields. Every string property setter passes its
 * value through SanitizeAndRaiseIfDifferent, so loaded data, typed edits and example fills are all
 * sanitized and reformatted the same way. Save checks the slug, posts the fields as one
 * OsiDetailsDto, then reloads from the server.
 */
using Ganss.Xss;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Utils;
using Brirobex.WebBlazor.Client.Shared;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.OSI;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Portable.Dtos;
using Portable.Dtos.Monitor.OsiDetails;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance;

/// <summary>
/// The long constraint means only a numeric company id segment matches this route. The value is
/// bound to OsiCompanyId.
/// </summary>
[Route("/SystemMaintenance/OsiPageContent/{OsiCompanyId:long}")]
public class OsiPageContent : ComponentBase
{
    /// <summary>
    /// SVG markup strings passed as StartIcon to the Refresh button and as the two states of the
    /// preview toggle.
    /// </summary>
    private const string RefreshIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";
    private const string PreviewHiddenIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><path d=\"M21,5c0-1.1-0.9-2-2-2H5.83L21,18.17V5z\"/><path d=\"M2.81,2.81L1.39,4.22L3,5.83V19c0,1.1,0.9,2,2,2h13.17l1.61,1.61l1.41-1.41L2.81,2.81z M6,17l3-4l2.25,3l0.82-1.1l2.1,2.1 H6z\"/></g></g>";
    private const string PreviewShownIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M21 19V5c0-1.1-.9-2-2-2H5c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h14c1.1 0 2-.9 2-2zM8.5 13.5l2.5 3.01L14.5 12l4.5 6H5l3.5-4.5z\"/>";
    /// <summary>
    /// Logo path given only to the example previews, so they never depend on the loaded company's
    /// logo.
    /// </summary>
    private const string ExampleCompanyLogoUrl = "_content/Brirobex.WebBlazor.Components/images/osi/dorbedor_logo.png";

    /// <summary>
    /// Each flag drives whether its preview paper renders the example button and the side-by-side
    /// previews. The toggle writes it through a lambda.
    /// </summary>
    private bool _showOptInPreview = false;
    private bool _showOptOutPreview = false;
    /// <summary>
    /// Bound to the Save button's Disabled parameter. It is reset to false on initialization and
    /// not set anywhere else in this class.
    /// </summary>
    private bool _isContentInvalid;
    /// <summary>
    /// Set when Save is pressed with a slug not starting with "osi-invite". It turns the hint above
    /// the slug input red until a later Save passes the check.
    /// </summary>
    private bool _osiInviteError;

    /// <summary>
    /// One sanitizer instance is shared by every sanitizing setter on the page.
    /// </summary>
    private readonly HtmlSanitizer _sanitizer = HtmlSanitizerFactory.Get();

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IMonitorService MonitorService { get; set; } = null!;

    [Inject]
    private IErrorService ErrorService { get; set; } = null!;

    [Inject]
    private IHttpService HttpService { get; set; } = null!;

    /// <summary>
    /// Filled from the route. It selects which company's content is loaded and which URL the save
    /// is posted to.
    /// </summary>
    [Parameter]
    public long OsiCompanyId { get; set; }

    private string? _promptRecordMovementTitle;
    /// <summary>
    /// Like the other sanitized properties, the setter stores the sanitized and reformatted value
    /// rather than the raw input, so the bound input can show different text from what was typed.
    /// </summary>
    private string? PromptRecordMovementTitle
    {
        get => _promptRecordMovementTitle;
        set => _promptRecordMovementTitle = SanitizeAndRaiseIfDifferent(value);
    }

    private string? _industryId;
    private string? IndustryId
    {
        get => _industryId;
        set => _industryId = SanitizeAndRaiseIfDifferent(value);
    }

    /// <summary>
    /// Not sanitized because it is a bool. It is sent as a top-level DTO field, not inside
    /// AppOsiDetailsDto.
    /// </summary>
    private bool IndustryIdShownToPropertyAdmins { get; set; }

    private string? _notesHint;
    private string? NotesHint
    {
        get => _notesHint;
        set => _notesHint = SanitizeAndRaiseIfDifferent(value);
    }

    private string? _optInPageHeaderHtml;
    private string? OptInPageHeaderHtml
    {
        get => _optInPageHeaderHtml;
        set => _optInPageHeaderHtml = SanitizeAndRaiseIfDifferent(value);
    }

    private string? _optInPageContentHtml;
    private string? OptInPageContentHtml
    {
        get => _optInPageContentHtml;
        set => _optInPageContentHtml = SanitizeAndRaiseIfDifferent(value);
    }

    private string? _optInPageFooterText;
    private string? OptInPageFooterText
    {
        get => _optInPageFooterText;
        set => _optInPageFooterText = SanitizeAndRaiseIfDifferent(value);
    }

    /// <summary>
    /// Plain field with no sanitizing. It defaults to false when the loaded DTO has no page
    /// section.
    /// </summary>
    private bool _optInIncludeDownloadTemplateButton;

    private string? _optOutPageHeaderHtml;
    private string? OptOutPageHeaderHtml
    {
        get => _optOutPageHeaderHtml;
        set => _optOutPageHeaderHtml = SanitizeAndRaiseIfDifferent(value);
    }

    private string? _optOutPageContentHtml;
    private string? OptOutPageContentHtml
    {
        get => _optOutPageContentHtml;
        set => _optOutPageContentHtml = SanitizeAndRaiseIfDifferent(value);
    }

    private string? _optOutPageFooterText;
    private string? OptOutPageFooterText
    {
        get => _optOutPageFooterText;
        set => _optOutPageFooterText = SanitizeAndRaiseIfDifferent(value);
    }

    /// <summary>
    /// Contact fields skip sanitizing. They are shown in the opt-out preview and sent as typed.
    /// </summary>
    private string? _contactEmail;
    private string? _contactPhone;

    private string? _inviteEmailSlug;
    private string? InviteEmailSlug
    {
        get => _inviteEmailSlug;
        set => _inviteEmailSlug = SanitizeAndRaiseIfDifferent(value);
    }

    /// <summary>
    /// Logo URL loaded from the server for the real previews. OsiDetailsDtoFromPage leaves it out,
    /// so this page never changes it.
    /// </summary>
    private string? _companyLogoUrl;

    /// <summary>
    /// Hands the whole page as ChildContent to LoggedInAuthorizeView, together with a role list
    /// holding only SystemAdmin. What other users see is decided by that component.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<LoggedInAuthorizeView>(0);
        builder.AddComponentParameter(1, "Roles", new List<UserRoleType> { UserRoleType.SystemAdmin });
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)RenderPage);
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the title, a heading that shows the route's company id, and a raised paper that
    /// holds the editor from RenderContent.
    /// </summary>
    private void RenderPage(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", "OSI Dynamic Content");
        builder.CloseComponent();

        builder.OpenElement(2, "h2");
        builder.AddAttribute(3, "class", "ma-4");
        builder.AddContent(4, "Edit Osi Page Content for company with id ");
        builder.AddContent(5, OsiCompanyId);
        builder.CloseElement();

        builder.OpenComponent<MudPaper>(6);
        builder.AddComponentParameter(7, "class", "ma-4 pa-4");
        builder.AddComponentParameter(8, "Elevation", 3);
        builder.AddComponentParameter(9, "ChildContent", (RenderFragment)RenderContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Lays out the editor in order: buttons, emails, app, website, then the buttons again. Both
    /// button rows run the same handlers. Each helper gets one outer sequence number and opens its
    /// own region, so calling a helper twice never clashes with the sequence numbers around it.
    /// </summary>
    private void RenderContent(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h4>Content</h4>");
        RenderActionButtons(builder, 1, "d-flex");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "d-flex flex-column");
        builder.AddAttribute(4, "style", "max-width: 1000px");

        RenderSectionHeading(builder, 5, "icon-mail-01", " Emails");
        builder.AddMarkupContent(6, "<h2 class=\"mx-4 mb-4\">Invite Email</h2>");
        builder.OpenElement(7, "p");
        // The hint keeps the same text either way. Only its colour shows whether the last Save
        // failed the slug check.
        builder.AddAttribute(8, "style", _osiInviteError ? "color: var(--web-red)" : "color: var(--web-mist)");
        builder.AddContent(9, "Must start with \"osi-invite\"");
        builder.CloseElement();
        // Each input's ValueChanged runs the setter lambda, so the value goes through the property
        // setter and is sanitized as soon as the input reports a change.
        RenderTextInput(builder, 10, "Invite Email Slug", "Slug", true, null, InviteEmailSlug, value => InviteEmailSlug = value);

        RenderSectionHeading(builder, 11, "icon-phone-call-01", " App");
        builder.AddMarkupContent(12, "<h2 class=\"mx-4 mb-4\">Prompt Question</h2>");
        RenderTextInput(builder, 13, "Prompt Record Movement Title", "Text", true, null, PromptRecordMovementTitle, value => PromptRecordMovementTitle = value);
        builder.AddMarkupContent(14, "<h2 class=\"ma-4\">Industry Id</h2>");
        RenderTextInput(builder, 15, "Industry Id Format", "Text e.g. KPIN", true, null, IndustryId, value => IndustryId = value);
        builder.AddContent(16, "This is not the actual industry id e.g. 2556 - it is the NAME for Ids given by the industry body to the growers e.g. KPIN");
        builder.OpenComponent<BrirobexCheckbox>(17);
        // The label embeds the current IndustryId, so it changes whenever that value is edited and
        // the page re-renders.
        builder.AddComponentParameter(18, "Label", "Show Industry Id to Property Admins when editing property info (seen as '" + IndustryId + " shared with DORBEDOR')");
        builder.AddComponentParameter(19, "Checked", IndustryIdShownToPropertyAdmins);
        builder.AddComponentParameter(20, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => IndustryIdShownToPropertyAdmins = value));
        builder.CloseComponent();
        builder.AddMarkupContent(21, "<h2 class=\"ma-4\">Notes Hint</h2>");
        RenderTextInput(builder, 22, "Notes Hint", "Text", false, null, NotesHint, value => NotesHint = value);
        builder.CloseElement();

        RenderSectionHeading(builder, 23, "icon-cursor-01", " Website");
        builder.AddMarkupContent(24, "<h2 class=\"mx-4 mb-4\">The Opt-in Page</h2>");
        RenderTextInput(builder, 25, "Opt-In Page Header Html", "Html", false, 3, OptInPageHeaderHtml, value => OptInPageHeaderHtml = value);
        RenderTextInput(builder, 26, "Opt-In Page Content Html", "Html", false, 18, OptInPageContentHtml, value => OptInPageContentHtml = value);
        RenderTextInput(builder, 27, "Opt-In Page Footer Text", "Text", false, 3, OptInPageFooterText, value => OptInPageFooterText = value);
        // The MudBlazor checkbox writes straight to the field through the callback. No sanitizing
        // applies to a bool.
        builder.OpenComponent<MudCheckBox<bool>>(28);
        builder.AddComponentParameter(29, "Label", "Include Download Template Button");
        builder.AddComponentParameter(30, "Value", _optInIncludeDownloadTemplateButton);
        builder.AddComponentParameter(31, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => _optInIncludeDownloadTemplateButton = value));
        builder.CloseComponent();
        // Passes the opt-in flag, a setter for it, the auto-fill action and the preview fragment.
        // RenderPreviewPaper uses the same layout for both pages.
        RenderPreviewPaper(builder, 32, "ma-4 pa-4 overflow-auto", _showOptInPreview, value => _showOptInPreview = value, AutoFillOptInHtml, RenderOptInPreviews);

        builder.AddMarkupContent(33, "<h2 class=\"ma-4 mt-16\">The Opt-out Page</h2>");
        RenderTextInput(builder, 34, "Opt-Out Page Header Html", "Html", false, 8, OptOutPageHeaderHtml, value => OptOutPageHeaderHtml = value);
        RenderTextInput(builder, 35, "Opt-Out Page Content Html", "Html", false, 8, OptOutPageContentHtml, value => OptOutPageContentHtml = value);
        RenderTextInput(builder, 36, "Opt-Out Page Footer Text", "Text", false, 3, OptOutPageFooterText, value => OptOutPageFooterText = value);
        RenderTextInput(builder, 37, "Contact Phone e.g. 0800000000", null, false, null, _contactPhone, value => _contactPhone = value);
        RenderTextInput(builder, 38, "Contact Email e.g. help@company.example", null, false, null, _contactEmail, value => _contactEmail = value);
        RenderPreviewPaper(builder, 39, "ma-4 pa-4", _showOptOutPreview, value => _showOptOutPreview = value, AutoFillOptOutHtml, RenderOptOutPreviews);

        // The second button row reuses RenderActionButtons. Its region keeps its inner sequence
        // numbers separate from the first row's.
        RenderActionButtons(builder, 40, "d-flex mt-8");
    }

    /// <summary>
    /// Renders Refresh, which reloads and discards unsaved edits, and Save, which validates, posts
    /// and then reloads.
    /// </summary>
    private void RenderActionButtons(RenderTreeBuilder builder, int sequence, string cssClass)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", cssClass);

        builder.OpenComponent<BrirobexButton>(2);
        builder.AddComponentParameter(3, "StartIcon", RefreshIcon);
        // Refresh calls GetFromServer directly, so every field is overwritten with server values
        // without any prompt.
        builder.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GetFromServer));
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Refresh")));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexButton>(6);
        builder.AddComponentParameter(7, "Class", "ml-4");
        builder.AddComponentParameter(8, "Disabled", _isContentInvalid);
        builder.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SendRequestToServer));
        builder.AddComponentParameter(10, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Save")));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Static helper for the icon-and-title h1 that starts each section. It has its own region so
    /// it can be called several times with fixed inner sequence numbers.
    /// </summary>
    private static void RenderSectionHeading(RenderTreeBuilder builder, int sequence, string icon, string title)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "h1");
        builder.AddAttribute(1, "class", "ma-4 mt-12 d-flex align-center gap-2");
        builder.OpenComponent<BrirobexIcon>(2);
        builder.AddComponentParameter(3, "Icon", icon);
        builder.CloseComponent();
        builder.AddContent(4, title);
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Optional parameters keep fixed sequence numbers even when skipped. The diff can then tell
    /// which attributes are present from one render to the next. A null placeholder or lines value,
    /// or required false, simply omits that parameter.
    /// </summary>
    private void RenderTextInput(RenderTreeBuilder builder, int sequence, string label, string? placeholder, bool required, int? lines, string? value, Action<string> setValue)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<BrirobexInput<string>>(0);
        builder.AddComponentParameter(1, "Label", label);
        if (placeholder is not null)
            builder.AddComponentParameter(2, "Placeholder", placeholder);
        if (required)
            builder.AddComponentParameter(3, "Required", true);
        if (lines.HasValue)
            builder.AddComponentParameter(4, "Lines", lines.Value);
        builder.AddComponentParameter(5, "Value", value);
        // setValue is wrapped in an EventCallback bound to this component, so the page re-renders
        // after each change.
        builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Wraps a preview section in a paper. The toggle switches showPreview, and only when it is on
    /// does the paper render the copy-example button and the given preview fragment. autoFill
    /// overwrites that page's header, content and footer.
    /// </summary>
    private void RenderPreviewPaper(RenderTreeBuilder builder, int sequence, string cssClass, bool showPreview, Action<bool> setShowPreview, Action autoFill, RenderFragment previews)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "class", cssClass);
        builder.AddComponentParameter(2, "Elevation", 3);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(0, "div");
            content.AddAttribute(1, "class", "d-flex");
            content.AddMarkupContent(2, "<h4>Preview</h4>");
            content.OpenComponent<MudToggleIconButton>(3);
            content.AddComponentParameter(4, "Icon", PreviewHiddenIcon);
            content.AddComponentParameter(5, "Color", Color.Error);
            content.AddComponentParameter(6, "Title", "Off");
            content.AddComponentParameter(7, "ToggledIcon", PreviewShownIcon);
            content.AddComponentParameter(8, "ToggledColor", Color.Success);
            content.AddComponentParameter(9, "ToggledTitle", "Off");
            content.AddComponentParameter(10, "Toggled", showPreview);
            content.AddComponentParameter(11, "ToggledChanged", EventCallback.Factory.Create<bool>(this, setShowPreview));
            content.CloseComponent();
            content.CloseElement();

            // When the preview is off, neither the example button nor the previews are built. This
            // keeps the preview components out of the render tree.
            if (showPreview)
            {
                content.OpenComponent<BrirobexButton>(12);
                content.AddComponentParameter(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, autoFill));
                content.AddComponentParameter(14, "ChildContent", (RenderFragment)(label => label.AddContent(0, "Copy Example (will overwrite current content)")));
                content.CloseComponent();
                content.AddContent(15, previews);
            }
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Shows two opt-in previews side by side. The first uses the current edited values and the
    /// loaded logo, the second uses preview mode with the example logo only.
    /// </summary>
    private void RenderOptInPreviews(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "ma-4");
        builder.AddMarkupContent(4, "<h5>Opt-in</h5>");
        builder.OpenComponent<BiosecurityOptIn>(5);
        builder.AddComponentParameter(6, "HeaderHtml", OptInPageHeaderHtml);
        builder.AddComponentParameter(7, "ContentHtml", OptInPageContentHtml);
        builder.AddComponentParameter(8, "FooterText", OptInPageFooterText);
        builder.AddComponentParameter(9, "CompanyLogoUrl", _companyLogoUrl);
        builder.AddComponentParameter(10, "IncludeDownloadTemplateButton", _optInIncludeDownloadTemplateButton);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "ma-4");
        builder.AddMarkupContent(13, "<h5>Opt-in: example</h5>");
        builder.OpenComponent<BiosecurityOptIn>(14);
        // The example preview gets no header, content or footer, so whatever it shows comes from
        // the component's own preview mode.
        builder.AddComponentParameter(15, "InPreview", true);
        builder.AddComponentParameter(16, "CompanyLogoUrl", ExampleCompanyLogoUrl);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Mirrors RenderOptInPreviews for the opt-out page and adds the contact phone and email to the
    /// live preview.
    /// </summary>
    private void RenderOptOutPreviews(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "ma-4");
        builder.AddMarkupContent(4, "<h5>Opt-out</h5>");
        builder.OpenComponent<BiosecurityOptOut>(5);
        builder.AddComponentParameter(6, "HeaderHtml", OptOutPageHeaderHtml);
        builder.AddComponentParameter(7, "ContentHtml", OptOutPageContentHtml);
        builder.AddComponentParameter(8, "FooterText", OptOutPageFooterText);
        builder.AddComponentParameter(9, "ContactPhoneNumber", _contactPhone);
        builder.AddComponentParameter(10, "ContactEmail", _contactEmail);
        builder.AddComponentParameter(11, "CompanyLogoUrl", _companyLogoUrl);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "ma-4");
        builder.AddMarkupContent(14, "<h5>Opt-out: example</h5>");
        builder.OpenComponent<BiosecurityOptOut>(15);
        builder.AddComponentParameter(16, "InPreview", true);
        builder.AddComponentParameter(17, "CompanyLogoUrl", ExampleCompanyLogoUrl);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Clears the invalid flag, then loads the company's content before first use.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        _isContentInvalid = false;
        await GetFromServer();
    }

    /// <summary>
    /// Copies the server DTO into the page fields. The string properties go through their setters,
    /// so loaded text is sanitized too and can raise the sanitized warning. When AppOsiDetailsDto
    /// or BiosecurityOptPageHtmlDto is null, the matching fields become null.
    /// </summary>
    private async Task GetFromServer()
    {
        OsiDetailsDto osiDetailsDto = await MonitorService.GetPageContent(OsiCompanyId);

        PromptRecordMovementTitle = osiDetailsDto.AppOsiDetailsDto?.PromptRecordMovementTitle;
        IndustryId = osiDetailsDto.AppOsiDetailsDto?.IndustryId;
        IndustryIdShownToPropertyAdmins = osiDetailsDto.IndustryIdShownToPropertyAdmins;
        NotesHint = osiDetailsDto.AppOsiDetailsDto?.NotesHint;

        OptInPageHeaderHtml = osiDetailsDto.BiosecurityOptPageHtmlDto?.OptInPageHeaderHtml;
        OptInPageContentHtml = osiDetailsDto.BiosecurityOptPageHtmlDto?.OptInPageContentHtml;
        OptInPageFooterText = osiDetailsDto.BiosecurityOptPageHtmlDto?.OptInPageFooterText;
        // A missing page section yields false rather than a null bool.
        _optInIncludeDownloadTemplateButton = osiDetailsDto.BiosecurityOptPageHtmlDto?.OptInPageIncludeDownloadTemplateButton ?? false;

        OptOutPageHeaderHtml = osiDetailsDto.BiosecurityOptPageHtmlDto?.OptOutPageHeaderHtml;
        OptOutPageContentHtml = osiDetailsDto.BiosecurityOptPageHtmlDto?.OptOutPageContentHtml;
        OptOutPageFooterText = osiDetailsDto.BiosecurityOptPageHtmlDto?.OptOutPageFooterText;
        _contactEmail = osiDetailsDto.BiosecurityOptPageHtmlDto?.ContactEmail;
        _contactPhone = osiDetailsDto.BiosecurityOptPageHtmlDto?.ContactPhone;

        // The logo URL comes from the server only and is never edited or sent back.
        _companyLogoUrl = osiDetailsDto.BiosecurityOptPageHtmlDto?.CompanyLogoUrl_NonEditable;

        InviteEmailSlug = osiDetailsDto.InviteEmailSlug;

        // Re-renders through InvokeAsync because the loaded values change state after an await.
        await InvokeAsync(StateHasChanged);

        // Shown after every load, including the initial load and the reload that follows each
        // Save.
        Snackbar.Add("Refreshed", Severity.Success);
    }

    /// <summary>
    /// Save handler. It stops early when the slug check fails, otherwise it posts the page as a
    /// DTO, reports errors through ErrorService and shows "Saved" only when there are none. It then
    /// reloads, so fields show the server state whether or not the save succeeded.
    /// </summary>
    private async Task SendRequestToServer()
    {
        // A null slug makes the null-conditional yield null, which is not true, so null fails like
        // a wrong prefix. For example, "osi-invite-spring" passes and "invite" fails.
        if (InviteEmailSlug?.StartsWith("osi-invite") != true)
        {
            _osiInviteError = true;
            return;
        }
        _osiInviteError = false;

        // The company id goes in the URL path, and the body is built from the current fields.
        Response<bool> saveResults = await HttpService.Post<bool>($"OsiSystemMaintenance/SetOsiDetails/{OsiCompanyId}", OsiDetailsDtoFromPage());
        ErrorService.HandleAnyErrors(saveResults);
        // Success is judged by an empty Errors collection. Any errors are left to ErrorService to
        // present.
        if (!saveResults.Errors.Any())
            Snackbar.Add("Saved", Severity.Success);

        // Reloading after the post replaces unsaved or rejected edits with what the server holds.
        await GetFromServer();
    }

    /// <summary>
    /// Always builds both sub-DTOs, even when their fields are null. It sends every editable field
    /// and leaves out the logo URL.
    /// </summary>
    private OsiDetailsDto OsiDetailsDtoFromPage() =>
        new()
        {
            AppOsiDetailsDto = new AppOsiDetailsDto()
            {
                PromptRecordMovementTitle = PromptRecordMovementTitle,
                IndustryId = IndustryId,
                NotesHint = NotesHint
            },
            BiosecurityOptPageHtmlDto = new BiosecurityOptPageHtmlDto()
            {
                OptInPageHeaderHtml = OptInPageHeaderHtml,
                OptInPageContentHtml = OptInPageContentHtml,
                OptInPageFooterText = OptInPageFooterText,
                OptInPageIncludeDownloadTemplateButton = _optInIncludeDownloadTemplateButton,
                OptOutPageHeaderHtml = OptOutPageHeaderHtml,
                OptOutPageContentHtml = OptOutPageContentHtml,
                OptOutPageFooterText = OptOutPageFooterText,
                ContactEmail = _contactEmail,
                ContactPhone = _contactPhone
            },
            InviteEmailSlug = InviteEmailSlug,
            IndustryIdShownToPropertyAdmins = IndustryIdShownToPropertyAdmins,
        };

    /// <summary>
    /// Returns null for null input. Otherwise it sanitizes the text, warns when that changed
    /// anything, then normalizes its layout. Text that parses as one XML element is re-serialized
    /// with indentation. Other text gets a line break after each '&gt;'.
    /// </summary>
    private string? SanitizeAndRaiseIfDifferent(string? str)
    {
        if (str is null)
            return null;

        string sanitizedStr = _sanitizer.Sanitize(str);

        // The check compares against the raw input. Any change, even one that only reformats,
        // triggers the error snackbar.
        if (sanitizedStr != str)
            Snackbar.Add("Sanitized some not allowed text.", Severity.Error);

        try
        {
            // XElement.Parse accepts only a single well-formed root element. For example,
            // "<div><p>x</p></div>" comes back indented across three lines.
            return XElement.Parse(sanitizedStr).ToString();
        }
        catch (Exception)
        {
            // Fallback for plain text or several roots. It first removes existing line breaks
            // after '>' and then adds one after every '>', which makes repeated passes stable. For
            // example, "<b>a</b>\n<i>b</i>" becomes "<b>\na</b>\n<i>\nb</i>\n", and a second pass
            // returns the same string.
            return sanitizedStr.Replace(">\n", ">").Replace(">", ">\n");
        }
    }

    /// <summary>
    /// Overwrites the opt-in header, content and footer with resource text through the sanitizing
    /// setters. The download button flag is left unchanged.
    /// </summary>
    private void AutoFillOptInHtml()
    {
        OptInPageHeaderHtml = Resource.BiosecurityOptInHeaderPreviewHtml;
        OptInPageContentHtml = Resource.BiosecurityOptInContentPreviewHtml;
        OptInPageFooterText = Resource.DORBEDORRequestedContentEnd;
    }

    /// <summary>
    /// Same as the opt-in fill but for the opt-out fields. The contact phone and email are left
    /// unchanged, and both pages use the same footer resource.
    /// </summary>
    private void AutoFillOptOutHtml()
    {
        OptOutPageHeaderHtml = Resource.BiosecurityOptOutHeaderPreviewHtml;
        OptOutPageContentHtml = Resource.BiosecurityOptOutContentPreviewHtml;
        OptOutPageFooterText = Resource.DORBEDORRequestedContentEnd;
    }
}
