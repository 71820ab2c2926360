/*
 * Renders a read-only preview of property rules and attached files inside a phone mockup, shown as
 * a modal through EmptyBaseDialog. BuildRenderTree passes visibility, the loading flag and a
 * content fragment to the base dialog. RenderDialogContent draws the heading and the mockup and
 * nests a Card whose body comes from RenderCardContent, which lists an optional warning, then
 * rules, then files. The agree button sets IsVisible to false and reports it through
 * IsVisibleChanged, so a parent binding IsVisible gets the closed state.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Models.Properties.Rules;
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Dialogs;

public class PropertyRulesPreviewDialog : ComponentBase
{
    /// <summary>
    /// Paired with IsVisibleChanged for two-way binding; this component itself only ever sets it to
    /// false, on the agree click.
    /// </summary>
    [Parameter]
    public bool IsVisible { get; set; }

    [Parameter]
    public EventCallback<bool> IsVisibleChanged { get; set; }

    [Parameter]
    public bool Loading { get; set; }

    /// <summary>
    /// When null, empty or whitespace, the whole "important" block is left out of the card.
    /// </summary>
    [Parameter]
    public string WarningHeader { get; set; }

    /// <summary>
    /// Must be non-null whenever the card renders, because Count is read without a null check;
    /// entries whose Text is blank are skipped.
    /// </summary>
    [Parameter]
    public List<IEditablePropertyRuleModel> Rules { get; set; }

    /// <summary>
    /// Must also be non-null when rendering; a file is listed only if both FileId and
    /// FileDescription are non-blank.
    /// </summary>
    [Parameter]
    public List<IEditableFileUploadModel> Files { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Height is capped at 98% of the viewport, and z-index 1300 stacks the dialog above page
        // layers with lower values.
        builder.OpenComponent<EmptyBaseDialog>(0);
        builder.AddComponentParameter(1, "IsVisible", IsVisible);
        // Forwarding IsVisibleChanged lets a close raised inside the base dialog reach this
        // component's parent.
        builder.AddComponentParameter(2, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, IsVisibleChanged));
        builder.AddComponentParameter(3, "Loading", Loading);
        builder.AddComponentParameter(4, "Style", "max-height: 98vh");
        builder.AddComponentParameter(5, "ZIndex", 1300);
        // The method group is cast to RenderFragment so the base dialog renders it as its body;
        // sequence numbers restart at 0 because each fragment is built in its own builder pass.
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)RenderDialogContent);
        builder.CloseComponent();
    }

    private void RenderDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "rules-preview-outer-wrapper");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "d-flex flex-column gap-4");
        builder.OpenElement(4, "p");
        builder.AddAttribute(5, "class", "heading-6 font-semi-bold text-primary text-center");
        builder.AddContent(6, Resource.Preview);
        builder.CloseElement();
        builder.OpenElement(7, "p");
        builder.AddAttribute(8, "class", "body-1 font-regular text-secondary text-center pl-2 pr-2");
        builder.AddContent(9, Resource.RulesPreviewDescription);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "d-flex justify-center rules-preview-container");
        // The backdrop is static raw markup; the mockup tuple supplies the image source as Item1
        // and the alt text as Item2.
        builder.AddMarkupContent(12, "<div class=\"rules-preview-backdrop\"></div>");
        builder.OpenElement(13, "img");
        builder.AddAttribute(14, "class", "iphone-svg");
        builder.AddAttribute(15, "src", ImagePath.IphoneMockup.Item1);
        builder.AddAttribute(16, "alt", ImagePath.IphoneMockup.Item2);
        builder.CloseElement();

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "rules-preview-content");
        // The card is borderless and takes its whole body from RenderCardContent.
        builder.OpenComponent<Card>(19);
        builder.AddComponentParameter(20, "Class", "rules-preview-card");
        builder.AddComponentParameter(21, "HasBorder", false);
        builder.AddComponentParameter(22, "ChildContent", (RenderFragment)RenderCardContent);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    private void RenderCardContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column align-start gap-3");

        // Header row with the rules title, a NEW badge and a chevron icon; the chevron gets no
        // click handler here.
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "d-flex");
        builder.AddMarkupContent(4, "<div class=\"rules-preview-yellow-circle\"></div>");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "rules-preview-list-header d-flex flex-column gap-1");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "rules-preview-first-line d-flex flex-row");
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "d-flex flex-row rules-preview-first-line gap-2");
        builder.OpenElement(11, "p");
        builder.AddAttribute(12, "class", "text-primary body-1 font-semi-bold");
        builder.AddContent(13, Resource.Rules);
        builder.CloseElement();
        builder.OpenComponent<OpBadge>(14);
        builder.AddComponentParameter(15, "Variant", BadgeVariant.Secondary);
        builder.AddComponentParameter(16, "Color", BadgeColor.Warning);
        // ToUpper uses the current culture, so the badge text follows the active UI culture's
        // casing rules.
        builder.AddComponentParameter(17, "Text", Resource.New.ToUpper());
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(18, "div");
        builder.OpenComponent<BrirobexIcon>(19);
        builder.AddComponentParameter(20, "Icon", "icon2-chevron-up");
        builder.AddComponentParameter(21, "Size", IconSize.Sm);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(22, "p");
        builder.AddAttribute(23, "class", "text-secondary body-2 font-regular");
        builder.AddContent(24, Resource.NewRulesToAgreeTo);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Indented column that holds the warning, rules and files sections in that order; it is
        // closed together with the outer column after the files loop.
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "d-flex flex-column gap-4 ml-6");

        if (!string.IsNullOrWhiteSpace(WarningHeader))
        {
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "rules-preview-important d-flex flex-column gap-1");
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "d-flex flex-row gap-1");
            builder.OpenComponent<BrirobexIcon>(31);
            builder.AddComponentParameter(32, "Icon", "icon2-warning-filled");
            builder.AddComponentParameter(33, "Color", FontColor.Warning);
            builder.AddComponentParameter(34, "Size", IconSize.Xs);
            builder.CloseComponent();
            builder.OpenElement(35, "p");
            builder.AddAttribute(36, "class", "text-warning-700 body-1 font-semi-bold font-semi-bold rules-preview-icon-text");
            builder.AddContent(37, Resource.Important);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(38, "p");
            builder.AddAttribute(39, "class", "body-2 font-regular text-secondary");
            builder.AddContent(40, WarningHeader);
            builder.CloseElement();
            builder.CloseElement();
        }

        // Count is checked on the unfiltered list. Three rules that all have blank Text still
        // produce an empty wrapper div, while an empty list produces none.
        if (Rules.Count != 0)
        {
            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "d-flex flex-column gap-4");
            // Every item reuses sequence numbers 43 to 51 and has no key, so the renderer matches
            // rows by position and reordered rules are updated in place rather than moved.
            foreach (var rule in Rules.Where(rule => !string.IsNullOrWhiteSpace(rule.Text)))
            {
                builder.OpenElement(43, "div");
                builder.AddAttribute(44, "class", "rules-list-item d-flex flex-row gap-2");
                builder.AddMarkupContent(45, "<div class=\"rules-preview-list-dot-container\"><div class=\"rules-preview-list-dot\"></div></div>");
                // Hyperlink only selects link and underline styling here; the paragraph shows
                // rule.Text in both branches.
                if (!string.IsNullOrWhiteSpace(rule.Hyperlink))
                {
                    builder.OpenElement(46, "p");
                    builder.AddAttribute(47, "class", "body-1 font-regular link rules-preview-underlined");
                    builder.AddContent(48, rule.Text);
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(49, "p");
                    builder.AddAttribute(50, "class", "body-1 font-regular text-primary");
                    builder.AddContent(51, rule.Text);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        if (Files.Count != 0)
        {
            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "d-flex flex-column gap-4");
            // A file with FileId "a" and FileDescription "  " is skipped, and so is one with a
            // description but an empty FileId.
            foreach (var file in Files.Where(file => !string.IsNullOrWhiteSpace(file.FileId) && !string.IsNullOrWhiteSpace(file.FileDescription)))
            {
                builder.OpenElement(54, "div");
                builder.AddAttribute(55, "class", "d-flex flex-row gap-2");
                builder.OpenComponent<BrirobexIcon>(56);
                builder.AddComponentParameter(57, "Icon", "icon2-attachment");
                builder.AddComponentParameter(58, "Size", IconSize.Xs);
                builder.AddComponentParameter(59, "Color", FontColor.Brand);
                builder.CloseComponent();
                builder.OpenElement(60, "p");
                builder.AddAttribute(61, "class", "body-2 font-semi-bold link rules-preview-icon-text");
                builder.AddContent(62, file.FileDescription);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();

        // The agree button sits below the content column at full width and closes the dialog
        // through OnCloseClicked.
        builder.OpenComponent<BrirobexButton>(63);
        builder.AddComponentParameter(64, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCloseClicked));
        builder.AddComponentParameter(65, "Size", ButtonSize.Sm);
        builder.AddComponentParameter(66, "FullWidth", true);
        builder.AddComponentParameter(67, "Class", "mt-4");
        builder.AddComponentParameter(68, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.PropertyRulesPreviewAgree)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Sets the local IsVisible before notifying, so this component's next render passes false to
    /// the base dialog even if the parent ignores the callback.
    /// </summary>
    private async void OnCloseClicked()
    {
        IsVisible = false;
        await IsVisibleChanged.InvokeAsync(IsVisible);
    }
}
