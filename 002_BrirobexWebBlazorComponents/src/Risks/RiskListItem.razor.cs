/*
 * Renders one row of the risk list. The row shows an icon, or the first image plus a corner icon,
 * followed by the title, a print-only type description, the description and an action-required
 * badge when the risk still needs handling. Clicking the row raises OnClicked with Risk. RiskModel
 * rows also get a menu that raises OnEditRiskClicked or OnCopyRiskClicked, which RiskList binds to
 * its edit callback and its copy dialog. When Risk or its Title is null, only an empty wrapper div
 * is emitted.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BriroBex.Portable.Common.DataEnums.Risks;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Models.Properties.Risks;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Risks;

public class RiskListItem : ComponentBase
{
    /// <summary>
    /// Added to each element this component opens, not to the RiskIcon, MudText or menu components
    /// inside them.
    /// </summary>
    private const string ScopeAttribute = "b-9rfq364t93";

    /// <summary>
    /// SVG child markup (a rect and a path, with no svg wrapper) given to the copy menu item as its
    /// Icon. The edit item passes an icon name string instead.
    /// </summary>
    private const string CopyIcon =
        "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M18,2H9C7.9,2,7,2.9,7,4v12c0,1.1,0.9,2,2,2h9c1.1,0,2-0.9,2-2V4C20,2.9,19.1,2,18,2z M18,16H9V4h9V16z M3,15v-2h2v2H3z M3,9.5h2v2H3V9.5z M10,20h2v2h-2V20z M3,18.5v-2h2v2H3z M5,22c-1.1,0-2-0.9-2-2h2V22z M8.5,22h-2v-2h2V22z M13.5,22L13.5,22l0-2h2 v0C15.5,21.1,14.6,22,13.5,22z M5,6L5,6l0,2H3v0C3,6.9,3.9,6,5,6z\"/>";

    [Parameter] public BaseRiskModel Risk { get; set; }
    [Parameter] public EventCallback<BaseRiskModel> OnClicked { get; set; }
    [Parameter] public bool IsSelected { get; set; }
    [Parameter] public EventCallback OnEditRiskClicked { get; set; }
    [Parameter] public EventCallback OnCopyRiskClicked { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, ScopeAttribute);

        if (Risk?.Title != null)
        {
            // True only when Images is non-null and has at least one entry; it chooses between the
            // plain icon alone and the extra image block below.
            var hasImages = Risk.Images != null && Risk.Images.Any();

            builder.OpenElement(2, "div");
            // Report rows get the extra no-print class. Risk rows end with a trailing space after
            // risk-list-item, which leaves the class list unchanged.
            builder.AddAttribute(3, "class", "risk-list-item " + (Risk is RiskReportModel ? "no-print" : string.Empty));
            // Raises OnClicked with the current Risk, which RiskList binds to selecting the risk
            // and navigating to it.
            builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClicked.InvokeAsync(Risk)));
            builder.AddAttribute(5, ScopeAttribute);

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "d-flex gap-2 overflow-hidden");
            builder.AddAttribute(8, ScopeAttribute);

            builder.OpenElement(9, "div");
            // With an image, the standalone icon is marked no-print and gets DoPrintBig false;
            // without one, it gets DoPrintBig true.
            builder.AddAttribute(10, "class", hasImages ? "no-print" : "");
            builder.AddAttribute(11, ScopeAttribute);
            builder.OpenComponent<RiskIcon>(12);
            builder.AddComponentParameter(13, "IconPath", Risk.ReadIconPath);
            builder.AddComponentParameter(14, "DoPrintBig", !hasImages);
            builder.CloseComponent();
            builder.CloseElement();

            if (hasImages)
            {
                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "flex-column justify-center risk-print-image-container");
                builder.AddAttribute(17, ScopeAttribute);

                builder.OpenElement(18, "img");
                builder.AddAttribute(19, "class", "risk-print-image");
                builder.AddAttribute(20, "alt", "riskImage");
                // Only the first image is shown, and a null Uri falls back to an empty src.
                builder.AddAttribute(21, "src", Risk.Images?.FirstOrDefault()?.Uri ?? "");
                builder.AddAttribute(22, ScopeAttribute);
                builder.CloseElement();

                builder.OpenComponent<RiskIcon>(24);
                builder.AddComponentParameter(25, "IconPath", Risk.ReadIconPath);
                builder.AddComponentParameter(26, "IsCornerIcon", true);
                builder.CloseComponent();

                builder.CloseElement();
            }

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "d-flex flex-column overflow-hidden gap-1");
            builder.AddAttribute(29, ScopeAttribute);

            builder.OpenComponent<MudText>(30);
            builder.AddComponentParameter(31, "Typo", Typo.body1);
            builder.AddComponentParameter(32, "Class", "font-semi-bold");
            // ChildContent is passed as a RenderFragment that writes the title text into the
            // MudText.
            builder.AddAttribute(33, "ChildContent", (RenderFragment)(content => content.AddContent(34, Risk.Title)));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(36);
            builder.AddComponentParameter(37, "Typo", Typo.body2);
            builder.AddComponentParameter(38, "Class", "risk-type-description print-only");
            // Shows the localized description of RiskType, marked print-only.
            builder.AddAttribute(39, "ChildContent", (RenderFragment)(content => content.AddContent(40, Risk.RiskType.GetLocalizedDescription())));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(42);
            builder.AddComponentParameter(43, "Typo", Typo.body2);
            builder.AddComponentParameter(44, "Class", "risk-description font-book");
            builder.AddAttribute(45, "ChildContent", (RenderFragment)(content => content.AddContent(46, Risk.Description)));
            builder.CloseComponent();

            // Every report shows the badge, but a RiskModel shows it only when MitigationState is
            // NotMitigated. For example, a RiskModel in any other mitigation state gets no badge.
            var actionRequired = Risk is RiskReportModel
                                 || Risk is RiskModel { MitigationState: RiskMitigationState.NotMitigated };
            if (actionRequired)
            {
                builder.OpenElement(47, "div");
                builder.AddAttribute(48, "class", "d-flex");
                builder.AddAttribute(49, ScopeAttribute);

                builder.OpenElement(50, "div");
                builder.AddAttribute(51, "class", "rounded-lg px-2 py-1 d-flex");
                builder.AddAttribute(52, "style", "border: 1px solid var(--web-red-500);");
                builder.AddAttribute(53, ScopeAttribute);

                builder.OpenComponent<MudText>(54);
                builder.AddComponentParameter(55, "Typo", Typo.button);
                builder.AddAttribute(56, "ChildContent", (RenderFragment)(content => content.AddContent(57, Resource.ActionRequired)));
                builder.CloseComponent();

                builder.CloseElement();
                builder.CloseElement();
            }

            // Closes the text column and then the flex row, so the menu below sits inside the
            // clickable row but after its content.
            builder.CloseElement();
            builder.CloseElement();

            // Only RiskModel rows get the edit and copy menu, which lets RiskList cast the row's
            // risk to RiskModel in those two callbacks.
            if (Risk is RiskModel)
            {
                builder.OpenComponent<BrirobexMenu>(58);
                builder.AddComponentParameter(59, "Class", "no-print");
                builder.AddAttribute(60, "ChildContent", (RenderFragment)(menu =>
                {
                    menu.OpenComponent<BrirobexMenuItem>(61);
                    menu.AddComponentParameter(62, "Icon", "icon-edit-05");
                    // Wraps the parameterless OnEditRiskClicked in a MouseEventArgs callback to
                    // fit the menu item's OnClick; the mouse arguments are dropped.
                    menu.AddComponentParameter(63, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEditRiskClicked));
                    menu.AddAttribute(64, "ChildContent", (RenderFragment)(item => item.AddContent(65, Resource.Edit)));
                    menu.CloseComponent();

                    menu.OpenComponent<BrirobexMenuItem>(67);
                    menu.AddComponentParameter(68, "Icon", CopyIcon);
                    // The copy item is wrapped the same way, and RiskList uses it to open its copy
                    // dialog for this row's risk.
                    menu.AddComponentParameter(69, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCopyRiskClicked));
                    menu.AddAttribute(70, "ChildContent", (RenderFragment)(item => item.AddContent(71, Resource.MakeACopy)));
                    menu.CloseComponent();
                }));
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
