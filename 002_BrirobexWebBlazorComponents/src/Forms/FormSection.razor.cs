/*
 * Renders a two-column form section: a left column with title, subtitle, optional action button
 * and extra content (or PreContent in their place) and a right column with the main content,
 * followed by an optional divider. The left column also acts as a mobile toggle: clicking it flips
 * a local open flag, which switches the "hide-content-mobile" class on the section, and reports
 * the new value through ContentIsOpenMobileChanged. OnParametersSetAsync copies
 * ContentIsOpenMobile into that flag whenever parameters are set. BuildRenderTree draws the outer
 * structure and calls RenderLeftContent for the left column's default contents.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Forms;

public class FormSection : ComponentBase
{
    /// <summary>
    /// Added as a valueless attribute to every element and inline markup string this component
    /// emits, so new elements should get it too.
    /// </summary>
    private const string ScopeAttribute = "b-hq475r9csd";

    [Parameter]
    public RenderFragment PreContent { get; set; }

    [Parameter]
    public RenderFragment AdditionalLeftContent { get; set; }

    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public string Subtitle { get; set; }

    [Parameter]
    public bool IsActionAlignEnd { get; set; }

    [Parameter]
    public string ActionText { get; set; }

    [Parameter]
    public EventCallback ActionOnClicked { get; set; }

    [Parameter]
    public string ActionClass { get; set; }

    [Parameter]
    public string ActionIcon { get; set; }

    [Parameter]
    public ButtonType ActionType { get; set; }

    [Parameter]
    public bool HideLeftContentOnMobile { get; set; }

    [Parameter]
    public bool ContentIsOpenMobile { get; set; }

    [Parameter]
    public EventCallback<bool> ContentIsOpenMobileChanged { get; set; }

    [Parameter]
    public bool DarkDivider { get; set; }

    [Parameter]
    public bool NoDivider { get; set; }

    [Parameter]
    public string Class { get; set; }

    [Parameter]
    public bool TrueCenter { get; set; }

    [Parameter]
    public string MaxContentWidth { get; set; } = "600px";

    [Parameter]
    public string MaxWidth { get; set; } = "600px";

    [Parameter]
    public string ContentStyle { get; set; }

    [Parameter]
    public string LeftContentClass { get; set; }

    [Parameter]
    public string ContentClass { get; set; } = "d-flex flex-column gap-6 w100";

    [Parameter]
    public string OverrideWrapperClass  { get; set; } = "center-sm d-flex align-center";

    [Parameter]
    public bool Loading { get; set; }

    [Parameter]
    public RenderFragment MainContent { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public RenderFragment SubtitleContent { get; set; }

    /// <summary>
    /// Local open state on mobile; toggled by FormSectionClicked and overwritten from
    /// ContentIsOpenMobile on every parameter set.
    /// </summary>
    private bool _contentIsOpenMobile;

    /// <summary>
    /// Class followed by "offset-center" unless TrueCenter; for example Class "x" with TrueCenter
    /// false gives "x offset-center".
    /// </summary>
    private string CombinedClass
        => new CssBuilder()
        .AddClass(Class)
        .AddClass("offset-center", !TrueCenter)
        .Build();

    /// <summary>
    /// LeftContentClass only when it has non-whitespace text, then "d-none d-sm-flex" when
    /// HideLeftContentOnMobile, then always "left-content".
    /// </summary>
    private string CombinedLeftContentClass
        => new CssBuilder()
        .AddClass(LeftContentClass, !string.IsNullOrWhiteSpace(LeftContentClass))
        .AddClass("d-none d-sm-flex", HideLeftContentOnMobile)
        .AddClass("left-content")
        .Build();

    /// <summary>
    /// "right-margin-sm" unless TrueCenter, then OverrideWrapperClass; with the defaults and
    /// TrueCenter false this is "right-margin-sm center-sm d-flex align-center".
    /// </summary>
    private string WrapperClass
        => new CssBuilder()
        .AddClass("right-margin-sm", !TrueCenter)
        .AddClass(OverrideWrapperClass)
        .Build();

    /// <summary>
    /// Sequence numbers must stay unique and fixed per source position for diffing;
    /// RenderLeftContent uses 12 to 45, which fit between the 11 and 46 used here, so new frames
    /// need unused numbers.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // An empty string when open, so the class list only gains the hiding class while the
        // content is closed.
        var mobileClass = _contentIsOpenMobile ? "" : "hide-content-mobile";

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "form-section-container");
        builder.AddAttribute(2, ScopeAttribute);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", $"d-flex gap-8 py-8 flex-column flex-sm-row form-section {CombinedClass} {mobileClass}");
        // MaxWidth feeds the --max-content-width custom property, while MaxContentWidth is applied
        // separately as the inner content's max-width below.
        builder.AddAttribute(5, "style", $"--max-content-width: {MaxWidth} !important;");
        builder.AddAttribute(6, ScopeAttribute);

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", CombinedLeftContentClass);
        // The whole left column is the click target for toggling the mobile open state.
        builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, FormSectionClicked));
        builder.AddAttribute(10, ScopeAttribute);
        // PreContent replaces the entire title, subtitle, action and AdditionalLeftContent block;
        // the chevron below is appended in either case.
        if (PreContent != null)
            builder.AddContent(11, PreContent);
        else
            RenderLeftContent(builder);
        // Chevron markup is shown only on the smallest breakpoint (d-flex d-sm-none), matching
        // where the toggle matters.
        builder.AddMarkupContent(46, $"<div class=\"d-flex d-sm-none\" {ScopeAttribute}><div class=\"icon-chevron-up\" {ScopeAttribute}></div></div>");
        builder.CloseElement();

        builder.AddMarkupContent(47, "\r\n        ");

        builder.OpenElement(48, "div");
        builder.AddAttribute(49, "class", $"{WrapperClass} form-section-content");
        builder.AddAttribute(50, ScopeAttribute);
        builder.OpenElement(51, "div");
        builder.AddAttribute(52, "class", $"{ContentClass} form-section-inner-content");
        builder.AddAttribute(53, "style", $"max-width: {MaxContentWidth}; {ContentStyle}");
        builder.AddAttribute(54, ScopeAttribute);
        // MainContent takes precedence; ChildContent is rendered only when MainContent is null.
        builder.AddContent(55, MainContent ?? ChildContent);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();

        // The divider sits inside the outer container but after the form-section row, so it spans
        // the full section.
        if (!NoDivider)
        {
            builder.OpenComponent<MudDivider>(56);
            // DarkDivider sets a border colour; otherwise the Style parameter is an empty string.
            builder.AddComponentParameter(57, "Style", DarkDivider ? "border-color: var(--web-gray-200)" : "");
            builder.AddComponentParameter(58, "Class", "form-section-divider");
            builder.CloseComponent();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Builds the default left column; only called when PreContent is null.
    /// </summary>
    private void RenderLeftContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(12, "div");
        // When IsActionAlignEnd, the column fills the height and spaces its children apart,
        // pushing the action toward the bottom.
        builder.AddAttribute(13, "class", $"d-flex flex-column gap-2 {(IsActionAlignEnd ? "justify-space-between h100" : "")}");
        builder.AddAttribute(14, "style", "max-width: 350px;");
        builder.AddAttribute(15, ScopeAttribute);

        builder.OpenComponent<BrirobexText>(16);
        builder.AddComponentParameter(17, "Size", FontSize.TextXl);
        builder.AddComponentParameter(18, "Class", "title");
        builder.AddComponentParameter(19, "Color", (FontColor?)FontColor.Gray900);
        builder.AddComponentParameter(20, "Weight", FontWeight.Semibold);
        // Title is always rendered, even when null or empty.
        builder.AddAttribute(21, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(22, Title)));
        builder.CloseComponent();

        // A non-whitespace Subtitle string wins; SubtitleContent is used only when Subtitle is
        // null, empty or whitespace.
        if (!string.IsNullOrWhiteSpace(Subtitle))
        {
            builder.OpenComponent<BrirobexText>(23);
            builder.AddComponentParameter(24, "Size", FontSize.TextSm);
            builder.AddComponentParameter(25, "Weight", FontWeight.Regular);
            builder.AddComponentParameter(26, "Color", (FontColor?)FontColor.Gray600);
            builder.AddComponentParameter(27, "Class", "description");
            builder.AddAttribute(28, "ChildContent", (RenderFragment)(subtitleBuilder => subtitleBuilder.AddContent(29, Subtitle)));
            builder.CloseComponent();
        }
        else if (SubtitleContent != null)
        {
            builder.OpenComponent<BrirobexText>(30);
            builder.AddComponentParameter(31, "Size", FontSize.TextSm);
            builder.AddComponentParameter(32, "Class", "description");
            builder.AddComponentParameter(33, "Color", (FontColor?)FontColor.Gray600);
            builder.AddAttribute(34, "ChildContent", (RenderFragment)(subtitleBuilder => subtitleBuilder.AddContent(35, SubtitleContent)));
            builder.CloseComponent();
        }

        // The button needs both non-empty ActionText and a bound ActionOnClicked; either one alone
        // renders nothing.
        if (!string.IsNullOrEmpty(ActionText) && ActionOnClicked.HasDelegate)
        {
            builder.OpenComponent<BrirobexButton>(36);
            builder.AddComponentParameter(37, "StartIcon", ActionIcon);
            builder.AddComponentParameter(38, "Type", ActionType);
            // Wraps the parent's parameterless callback in a MouseEventArgs callback, the type
            // passed to the button's OnClick.
            builder.AddComponentParameter(39, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ActionOnClicked));
            builder.AddComponentParameter(40, "Class", "mt-6 " + ActionClass);
            // The action is disabled while Loading is true.
            builder.AddComponentParameter(41, "Disabled", Loading);
            builder.AddComponentParameter(42, "Size", ButtonSize.Sm);
            builder.AddAttribute(43, "ChildContent", (RenderFragment)(actionBuilder => actionBuilder.AddContent(44, ActionText)));
            builder.CloseComponent();
        }

        // AdditionalLeftContent is added after the action, inside the same column.
        builder.AddContent(45, AdditionalLeftContent);
        builder.CloseElement();
    }

    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();

        // Runs after every parameter update, so the parent's value replaces any state toggled
        // locally since the last update.
        _contentIsOpenMobile = ContentIsOpenMobile;
    }

    /// <summary>
    /// Flips the local flag first and then reports the new value, so the parent receives the state
    /// the section now shows.
    /// </summary>
    private async Task FormSectionClicked()
    {
        _contentIsOpenMobile = !_contentIsOpenMobile;
        await ContentIsOpenMobileChanged.InvokeAsync(_contentIsOpenMobile);
    }
}
