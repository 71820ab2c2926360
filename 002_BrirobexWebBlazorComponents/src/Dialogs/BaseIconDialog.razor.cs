/*
 * Builds an icon-led dialog on top of EmptyBaseDialog: a heading block with an image, a feature
 * icon or persona avatars, a heading and a subheading, then free content and an optional row of
 * action buttons. Visibility, loading, close and backdrop settings pass straight through to
 * EmptyBaseDialog. That includes the parent's IsVisibleChanged callback, so changes made inside
 * the inner dialog reach the parent directly rather than through this component's setter. Three
 * computed class strings switch spacing and alignment based on ImageUrl, HorizontallyAlignHeading
 * and TextAlignHeadingCenter, and they are rebuilt on every render.
 */
using MudBlazor;
using MudBlazor.Utilities;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Profile;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Dialogs;

// Usage:
// <BaseIconDialog IsVisible="@IsVisible">
//    <ChildContent>
//       <img src="resources/icons/survey.svg" />
//       <MudText Typo="Typo.body2">Dialog summary.</MudText>
//       <MudButton>Action</MudButton>
//    </ChildContent>
// </BaseIconDialog>
//    or
// <BaseIconDialog IsVisible="@IsVisible" Heading="Example Heading">
//    <Content>
//       <MudText Typo="Typo.body2">Dialog summary.</MudText>
//    </Content>
//    <Actions>
//       <MudButton>Action</MudButton>
//    </Actions>
// </BaseIconDialog>
public class BaseIconDialog : ComponentBase
{
    private bool _isVisible;

    [Parameter] public string Heading { get; set; }

    [Parameter] public string HeadingStyle { get; set; }

    [Parameter] public string Subheading { get; set; }

    [Parameter] public string SubheadingStyle { get; set; }

    [Parameter] public RenderFragment SubHeadingMarkupContent { get; set; }

    [Parameter] public RenderFragment ChildContent { get; set; }

    [Parameter] public RenderFragment Content { get; set; }

    [Parameter] public RenderFragment Actions { get; set; }

    [Parameter] public bool Loading { get; set; }

    [Parameter] public bool DisableClose { get; set; }

    [Parameter] public bool DisableBackdropClick { get; set; }

    [Parameter] public bool HasCloseIcon { get; set; } = true;

    [Parameter] public string Icon { get; set; }

    /// <summary>
    /// Either specify <see cref="ImageUrl"/>, <see cref="DisplayAvatars"/> or leave all empty in order to just display the icon specified
    /// </summary>
    [Parameter] public string ImageUrl { get; set; }
    
    /// <summary>
    /// Leave <see cref="ImageUrl"/> empty to let this take effect
    /// </summary>
    [Parameter] public bool DisplayAvatars { get; set; }

    [Parameter] public IconColor IconColor { get; set; }

    [Parameter] public bool HorizontallyAlignHeading { get; set; } = true;
    
    [Parameter] public bool TextAlignHeadingCenter { get; set; }
    
    [Parameter] public string Style { get; set; }
    
    [Parameter] public string ContainerStyle { get; set; }

    [Parameter] public string InnerContainerClass { get; set; }
    
    [Parameter] public string ContentId { get; set; }

    [Parameter] public int? MaxButtonsWidth { get; set; }
    
    [Parameter] public int? MaxHeaderWidth { get; set; }

    [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }

    [Parameter]
    public bool IsVisible
    {
        get => _isVisible;
        set
        {
            // Equal values are ignored; a different value is stored and IsVisibleChanged is fired
            // without awaiting.
            if (_isVisible == value) return;
            _isVisible = value;
            _ = IsVisibleChanged.InvokeAsync(value);
        }
    }

    /// <summary>
    /// The gap is added only when no image URL is set. With the defaults (ImageUrl empty,
    /// HorizontallyAlignHeading true) this gives "d-flex gap-5 flex-column align-center". With an
    /// image and HorizontallyAlignHeading false it is just "d-flex".
    /// </summary>
    private string HeadingContainer => new CssBuilder("d-flex")
        .AddClass("gap-5", string.IsNullOrWhiteSpace(ImageUrl))
        .AddClass("flex-column align-center", HorizontallyAlignHeading)
        .Build();
    
    /// <summary>
    /// With default parameters (HorizontallyAlignHeading true, TextAlignHeadingCenter false) this
    /// gives "d-flex flex-column gap-2 align-center".
    /// </summary>
    private string InnerHeadingContainer => new CssBuilder("d-flex flex-column gap-2")
        .AddClass("align-center", HorizontallyAlignHeading)
        .AddClass("text-center", TextAlignHeadingCenter)
        .Build();

    /// <summary>
    /// The caller's InnerContainerClass is appended after the built-in classes. For example,
    /// "my-class" with horizontal alignment on gives "d-flex flex-column gap-5 my-class".
    /// </summary>
    private string DerivedInnerContainerClass => new CssBuilder("d-flex flex-column")
        .AddClass("gap-5", HorizontallyAlignHeading)
        .AddClass(InnerContainerClass)
        .Build();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EmptyBaseDialog>(0);
        builder.AddComponentParameter(1, "Loading", Loading);
        builder.AddComponentParameter(2, "IsVisible", IsVisible);
        // The parent's callback is forwarded unchanged, so a visibility change inside
        // EmptyBaseDialog updates this component only when the parent passes IsVisible back down.
        builder.AddComponentParameter(3, "IsVisibleChanged", IsVisibleChanged);
        builder.AddComponentParameter(4, "DisableClose", DisableClose);
        builder.AddComponentParameter(5, "HasCloseIcon", HasCloseIcon);
        builder.AddComponentParameter(6, "Class", "ma-2");
        builder.AddComponentParameter(7, "Style", Style);
        builder.AddComponentParameter(8, "DisableBackdropClick", DisableBackdropClick);
        builder.AddComponentParameter(9, "ChildContent", (RenderFragment)(dialog =>
        {
            dialog.OpenElement(10, "div");
            // ContentId becomes the id of the padded outer container that holds both the heading
            // block and the actions row.
            dialog.AddAttribute(11, "id", ContentId);
            dialog.AddAttribute(12, "class", "d-flex flex-column px-10 py-8 gap-8");
            dialog.AddAttribute(13, "style", ContainerStyle);

            dialog.OpenElement(14, "div");
            dialog.AddAttribute(15, "class", DerivedInnerContainerClass);

            dialog.OpenElement(16, "div");
            dialog.AddAttribute(17, "class", HeadingContainer);

            // Only one visual is rendered. A non-blank ImageUrl takes precedence. Otherwise
            // DisplayAvatars chooses PersonaAvatars, and the FeatureIcon is the fallback when
            // DisplayAvatars is false.
            if (!string.IsNullOrWhiteSpace(ImageUrl))
            {
                dialog.OpenElement(18, "img");
                // Alt text is built from Heading, so a null or empty Heading leaves just the
                // prefix.
                dialog.AddAttribute(19, "alt", "symbolic image for " + Heading);
                dialog.AddAttribute(20, "src", ImageUrl);
                dialog.AddAttribute(21, "style", "height: 96px; width: 96px;");
                dialog.CloseElement();
            }
            else if (!DisplayAvatars)
            {
                dialog.OpenComponent<FeatureIcon>(22);
                dialog.AddComponentParameter(23, "Icon", Icon);
                dialog.AddComponentParameter(24, "Color", IconColor);
                dialog.CloseComponent();
            }
            else
            {
                dialog.OpenComponent<PersonaAvatars>(25);
                dialog.CloseComponent();
            }

            dialog.OpenElement(26, "div");
            dialog.AddAttribute(27, "class", InnerHeadingContainer);

            dialog.OpenComponent<BrirobexText>(28);
            dialog.AddComponentParameter(29, "Size", FontSize.Xl);
            dialog.AddComponentParameter(30, "Weight", FontWeight.Bold);
            dialog.AddComponentParameter(31, "Class", "header");
            dialog.AddComponentParameter(32, "Color", (FontColor?)FontColor.TextPrimary);
            // MaxHeaderWidth is appended right after HeadingStyle with no separator. For example,
            // HeadingStyle "color: red;" and MaxHeaderWidth 400 give "color: red;max-width:
            // 400px", so HeadingStyle needs its own trailing semicolon.
            dialog.AddComponentParameter(33, "Style", HeadingStyle + (MaxHeaderWidth.HasValue ? $"max-width: {MaxHeaderWidth}px" : ""));
            dialog.AddComponentParameter(34, "ChildContent", (RenderFragment)(text => text.AddContent(35, Heading)));
            dialog.CloseComponent();

            dialog.OpenComponent<BrirobexText>(36);
            dialog.AddComponentParameter(37, "Weight", FontWeight.Regular);
            dialog.AddComponentParameter(38, "Color", (FontColor?)FontColor.TextSecondary);
            dialog.AddComponentParameter(39, "Style", SubheadingStyle);
            dialog.AddComponentParameter(40, "Class", "text-center");
            // The subheading text component is emitted even when Subheading is null, and
            // SubHeadingMarkupContent follows it in the same heading column.
            dialog.AddComponentParameter(41, "ChildContent", (RenderFragment)(text => text.AddContent(42, Subheading)));
            dialog.CloseComponent();

            dialog.AddContent(43, SubHeadingMarkupContent);

            dialog.CloseElement();
            dialog.CloseElement();

            // Content takes priority over ChildContent when both are given. It sits in the inner
            // container below the heading block, spaced by gap-5 when HorizontallyAlignHeading is
            // true.
            dialog.AddContent(44, Content ?? ChildContent);

            dialog.CloseElement();

            // The actions row is emitted only when Actions is set. It lies outside the inner
            // container, so it follows the content with the outer gap-8 spacing.
            if (Actions != null)
            {
                dialog.OpenElement(45, "div");
                dialog.AddAttribute(46, "class", "d-flex justify-space-between gap-6 w100");
                // Without MaxButtonsWidth the style is the empty string; with 240 it becomes
                // "max-width: 240px".
                dialog.AddAttribute(47, "style", MaxButtonsWidth.HasValue ? $"max-width: {MaxButtonsWidth}px" : "");
                dialog.AddContent(48, Actions);
                dialog.CloseElement();
            }

            dialog.CloseElement();
        }));
        builder.CloseComponent();
    }
}
