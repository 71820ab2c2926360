/*
 * Renders one risk in a compact layout: an icon and title row, then the localized risk type and
 * the description, with no image list. Each text line is drawn by ResponsiveText with a Typo, an
 * InvertTypo and Breakpoint.SmAndUp, so every line carries a pair of typography levels. Risk must
 * be set before rendering, because every part reads from it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Models.Properties.Risks;
using Brirobex.WebBlazor.Components.Text;
using BriroBex.Portable.Common.EnumExtensions;

namespace Brirobex.WebBlazor.Components.Kiosk
{
    public class KioskRiskMobileItem : ComponentBase
    {
        /// <summary>
        /// Added as a value-less attribute to each plain element so that the component's isolated
        /// styles apply to them.
        /// </summary>
        private const string ScopeId = "b-s9sre53g1j";

        [Parameter]
        public RiskModel Risk { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The outer wrapper carries only the scope attribute and no class, so the layout comes
            // from the two inner flex containers.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, ScopeId);

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "d-flex flex-row");
            builder.AddAttribute(4, ScopeId);
            builder.OpenElement(5, "img");
            builder.AddAttribute(6, "alt", "risk-icon");
            builder.AddAttribute(7, "class", "title-img");
            // The icon source is Risk.ReadIconPath, the same path the carousel item uses.
            builder.AddAttribute(8, "src", Risk.ReadIconPath);
            builder.AddAttribute(9, ScopeId);
            builder.CloseElement();
            // The title pairs h3 with h5, the type line pairs h4 with h6, and the description
            // pairs h5 with body1, all on the same breakpoint.
            builder.OpenComponent<ResponsiveText>(11);
            builder.AddComponentParameter(12, "Style", "color: var(--web-orange);");
            builder.AddComponentParameter(13, "Typo", Typo.h3);
            builder.AddComponentParameter(14, "InvertTypo", Typo.h5);
            builder.AddComponentParameter(15, "Breakpoint", Breakpoint.SmAndUp);
            builder.AddComponentParameter(16, "ChildContent", (RenderFragment)(content => content.AddContent(17, Risk.Title)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "d-flex flex-column");
            builder.AddAttribute(21, ScopeId);
            builder.OpenComponent<ResponsiveText>(22);
            builder.AddComponentParameter(23, "Typo", Typo.h4);
            builder.AddComponentParameter(24, "InvertTypo", Typo.h6);
            builder.AddComponentParameter(25, "Class", "pt-4");
            builder.AddComponentParameter(26, "Breakpoint", Breakpoint.SmAndUp);
            // The type line shows the text that GetLocalizedDescription returns for Risk.RiskType.
            builder.AddComponentParameter(27, "ChildContent", (RenderFragment)(content => content.AddContent(28, Risk.RiskType.GetLocalizedDescription())));
            builder.CloseComponent();
            builder.OpenComponent<ResponsiveText>(30);
            builder.AddComponentParameter(31, "Typo", Typo.h5);
            builder.AddComponentParameter(32, "InvertTypo", Typo.body1);
            builder.AddComponentParameter(33, "Class", "py-4");
            builder.AddComponentParameter(34, "Breakpoint", Breakpoint.SmAndUp);
            builder.AddComponentParameter(35, "ChildContent", (RenderFragment)(content => content.AddContent(36, Risk.Description)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
