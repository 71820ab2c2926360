/*
 * Shows one subscription tier as a clickable toggle card with an icon, a title, an optional price,
 * an optional round checkbox and an optional Contact Us link. Each visual choice comes from
 * comparing the card's SubscriptionTier with the CurrentSubscriptionLevel supplied by the parent,
 * plus the IsSelectable flag. The rendered body sits inside BaseToggleCard, whose OnToggle is
 * wired to this card's OnClick parameter. A click is therefore reported to the parent, which is
 * expected to change CurrentSubscriptionLevel and re-render the cards.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BriroBex.Portable.Common.DataEnums.Subscription;
using BriroBex.Portable.Common.Constants;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebShared.Enums;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Cards
{
    public class BillingPlanCard : ComponentBase
    {

        [Parameter]
        public string PricingInfo { get; set; }

        [Parameter]
        public EventCallback<PropertySubscriptionLevel> SubscriptionSelected { get; set; }

        [Parameter]
        public PropertySubscriptionLevel SubscriptionTier { get; set; }

        [Parameter]
        public PropertySubscriptionLevel CurrentSubscriptionLevel { get; set; }

        [Parameter]
        public EventCallback OnClick { get; set; }

        [Parameter]
        public bool IsSelectable { get; set; } = true;

        /// <summary>
        /// A card counts as selected when the tier it shows equals the current level. When the
        /// parent passes the same level to every card, at most one card is checked.
        /// </summary>
        private bool IsSelected => CurrentSubscriptionLevel == SubscriptionTier;

        /// <summary>
        /// This is a downgrade out of Enterprise. For example, tier Core with current Enterprise
        /// gives true, while tier Core with current Complete gives false.
        /// </summary>
        private bool SelectingThisCardWouldRequireDisablingEnterprise =>
            (SubscriptionTier == PropertySubscriptionLevel.Core || SubscriptionTier == PropertySubscriptionLevel.Complete)
            && CurrentSubscriptionLevel == PropertySubscriptionLevel.Enterprise;

        /// <summary>
        /// This depends on the enum's numeric order: any current value from 0 through Complete
        /// counts as below Enterprise. For example, tier Enterprise with current Core gives true,
        /// and with current Enterprise it gives false.
        /// </summary>
        private bool SelectingThisCardWouldRequireEnablingEnterprise =>
            (SubscriptionTier == PropertySubscriptionLevel.Enterprise)
            && (CurrentSubscriptionLevel >= 0 && CurrentSubscriptionLevel <= PropertySubscriptionLevel.Complete);

        /// <summary>
        /// When selection is turned off and the account is not on Enterprise, every tier card
        /// offers Contact Us. For example, IsSelectable false with current Core gives true.
        /// </summary>
        private bool CantSelfServe => !IsSelectable && CurrentSubscriptionLevel != PropertySubscriptionLevel.Enterprise;

        /// <summary>
        /// As an example, tier Enterprise with current Enterprise and IsSelectable true makes all
        /// three conditions false, so no link is shown.
        /// </summary>
        private bool IsContactUsButtonVisible => SelectingThisCardWouldRequireDisablingEnterprise || SelectingThisCardWouldRequireEnablingEnterprise || CantSelfServe;

        private string CheckedClass
        {
            get
            {
                if (!IsSelected)
                {
                    return "is-unchecked";
                }

                return "is-checked";
            }
        }

        /// <summary>
        /// An empty string leaves only a trailing space in the card's class list.
        /// </summary>
        private string IsShowingContactUsButtonClass
        {
            get
            {
                if (!IsContactUsButtonVisible)
                {
                    return "";
                }

                return "is-showing-button";
            }
        }

        /// <summary>
        /// Levels other than the three listed get an empty title.
        /// </summary>
        private string Title
        {
            get
            {
                switch (SubscriptionTier)
                {
                    case PropertySubscriptionLevel.Core:
                        return Resource.SubscriptionTypeCore;
                    case PropertySubscriptionLevel.Complete:
                        return Resource.SubscriptionTypeComplete;
                    case PropertySubscriptionLevel.Enterprise:
                        return Resource.SubscriptionTypeEnterprise;
                    default:
                        return "";
                }
            }
        }

        private string PlanDescription
        {
            get
            {
                switch (SubscriptionTier)
                {
                    case PropertySubscriptionLevel.Core:
                        return Resource.PropertySubscriptionTypeCoreDescription;
                    case PropertySubscriptionLevel.Complete:
                        return Resource.PropertySubscriptionTypeCompleteDescription;
                    case PropertySubscriptionLevel.Enterprise:
                        return Resource.PropertySubscriptionTypeEnterpriseDescription;
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Returns an icon CSS class name for the featured icon. Unlisted levels get no icon class.
        /// </summary>
        private string Icon
        {
            get
            {
                switch (SubscriptionTier)
                {
                    case PropertySubscriptionLevel.Core:
                        return "icon-layers-two-01";
                    case PropertySubscriptionLevel.Complete:
                        return "icon-layers-three-01";
                    case PropertySubscriptionLevel.Enterprise:
                        return "icon-lightning-01";
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Unlisted levels fall back to Gray, the same colour as Core.
        /// </summary>
        private IconColor IconColor
        {
            get
            {
                switch (SubscriptionTier)
                {
                    case PropertySubscriptionLevel.Core:
                        return IconColor.Gray;
                    case PropertySubscriptionLevel.Complete:
                        return IconColor.Primary;
                    case PropertySubscriptionLevel.Enterprise:
                        return IconColor.Info;
                    default:
                        return IconColor.Gray;
                }
            }
        }

        /// <summary>
        /// Sequence numbers are fixed per source position, so the renderer can match elements
        /// across renders. Those inside the conditional blocks are never reused, so showing or
        /// hiding a block does not shift its siblings.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "b-f38tbd344g");
            builder.OpenComponent<BaseToggleCard>(2);
            // As an example, a selected card that also shows Contact Us gets "flex-row pa-4
            // is-checked is-showing-button".
            builder.AddAttribute(3, "CardClass", "flex-row pa-4 " + CheckedClass + " " + IsShowingContactUsButtonClass);
            // The click reaches OnClick even when IsSelectable is false or the card is already
            // selected; filtering is left to the parent.
            builder.AddAttribute(4, "OnToggle", EventCallback.Factory.Create(this, OnClick));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenElement(6, "div");
                cardBuilder.AddAttribute(7, "class", "billing-plan-card-info");
                cardBuilder.AddAttribute(8, "b-f38tbd344g");

                cardBuilder.OpenElement(9, "div");
                cardBuilder.AddAttribute(10, "class", "billing-plan-card-heading-container");
                cardBuilder.AddAttribute(11, "b-f38tbd344g");

                cardBuilder.OpenElement(12, "div");
                cardBuilder.AddAttribute(13, "class", "billing-plan-card-heading");
                cardBuilder.AddAttribute(14, "b-f38tbd344g");

                cardBuilder.OpenComponent<BrirobexFeaturedIcon>(15);
                cardBuilder.AddAttribute(16, "Color", IconColor);
                cardBuilder.AddAttribute(17, "Icon", Icon);
                cardBuilder.AddAttribute(18, "Size", IconSize.Xxs);
                cardBuilder.CloseComponent();
                // Whitespace markup keeps the inline spacing between the icon and the title.
                cardBuilder.AddMarkupContent(19, "\r\n                    ");

                cardBuilder.OpenComponent<BrirobexText>(20);
                cardBuilder.AddAttribute(21, "Color", (FontColor?)FontColor.Secondary);
                cardBuilder.AddAttribute(22, "Size", FontSize.TextSm);
                cardBuilder.AddAttribute(23, "Weight", FontWeight.Medium);
                cardBuilder.AddAttribute(24, "Class", "mr-1");
                cardBuilder.AddAttribute(25, "ChildContent", (RenderFragment)(titleBuilder =>
                {
                    titleBuilder.AddContent(26, Title);
                }));
                cardBuilder.CloseComponent();

                cardBuilder.CloseElement();

                // With selection turned off, no checkbox is rendered, and the heading holds only
                // the icon and the title.
                if (IsSelectable)
                {
                    cardBuilder.OpenComponent<BrirobexCheckbox>(27);
                    cardBuilder.AddAttribute(28, "Circular", true);
                    cardBuilder.AddAttribute(29, "Checked", IsSelected);
                    cardBuilder.AddAttribute(30, "Size", CheckboxSize.Sm);
                    // On the checked card the checkbox ignores pointer events, so clicks fall
                    // through to the card underneath. The margin pushes the checkbox to the right
                    // edge. For example, when selected, the style becomes "pointer-events:
                    // none;margin-left: auto;".
                    cardBuilder.AddAttribute(31, "Style", (IsSelected ? "pointer-events: none;" : "") + "margin-left: auto;");
                    cardBuilder.AddAttribute(32, "Class", "ml-2");
                    cardBuilder.CloseComponent();
                }

                cardBuilder.CloseElement();

                // The price block is left out for Enterprise, and also whenever PricingInfo is
                // null or empty.
                if (SubscriptionTier != PropertySubscriptionLevel.Enterprise && !string.IsNullOrEmpty(PricingInfo))
                {
                    cardBuilder.OpenElement(33, "span");
                    cardBuilder.AddAttribute(34, "class", "billing-plan-pricing");
                    cardBuilder.AddAttribute(35, "b-f38tbd344g");

                    cardBuilder.OpenComponent<BrirobexText>(36);
                    cardBuilder.AddAttribute(37, "Color", (FontColor?)FontColor.Primary);
                    cardBuilder.AddAttribute(38, "Size", FontSize.TextMd);
                    cardBuilder.AddAttribute(39, "Weight", FontWeight.Semibold);
                    cardBuilder.AddAttribute(40, "ChildContent", (RenderFragment)(priceBuilder =>
                    {
                        priceBuilder.AddContent(41, PricingInfo);
                    }));
                    cardBuilder.CloseComponent();
                    cardBuilder.AddMarkupContent(42, "\r\n                    ");

                    cardBuilder.OpenComponent<BrirobexText>(43);
                    cardBuilder.AddAttribute(44, "Color", (FontColor?)FontColor.Secondary);
                    cardBuilder.AddAttribute(45, "Size", FontSize.TextXs);
                    cardBuilder.AddAttribute(46, "Weight", FontWeight.Regular);
                    cardBuilder.AddAttribute(47, "ChildContent", (RenderFragment)(formatBuilder =>
                    {
                        // The pricing format resource is shown as plain text after the price. It
                        // is not used as a format string here.
                        formatBuilder.AddContent(48, Resource.PlanPricingFormat);
                    }));
                    cardBuilder.CloseComponent();

                    cardBuilder.CloseElement();
                }

                if (IsContactUsButtonVisible)
                {
                    cardBuilder.OpenComponent<BrirobexButton>(49);
                    cardBuilder.AddAttribute(50, "Type", ButtonType.PrimaryLink);
                    cardBuilder.AddAttribute(51, "Size", ButtonSize.Md);
                    cardBuilder.AddAttribute(52, "ButtonStyle", "font-weight: bold");
                    // Links to the marketing Contact Us page in a new tab, independent of the
                    // card's own click handler.
                    cardBuilder.AddAttribute(53, "Href", MarketingWebsiteUrls.ContactUs);
                    cardBuilder.AddAttribute(54, "OpenLinkInNewtab", true);
                    cardBuilder.AddAttribute(55, "EndIcon", "icon-arrow-up-right");
                    cardBuilder.AddAttribute(56, "ChildContent", (RenderFragment)(buttonBuilder =>
                    {
                        // The resource text goes through ToLower before the Capitalize extension,
                        // so the displayed casing does not come from the resource's own casing.
                        buttonBuilder.AddContent(57, Resource.ContactUs.ToLower().Capitalize());
                    }));
                    cardBuilder.CloseComponent();
                }

                cardBuilder.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

    }
}
