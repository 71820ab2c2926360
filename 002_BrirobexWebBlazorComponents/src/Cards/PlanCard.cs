/*
 * Renders a fixed-width subscription plan card with a heading (an optional featured icon and the
 * tier title), a price line, a description, a divider and a collapsible feature list. Every
 * tier-dependent string, icon, colour and CSS class comes from a computed property that switches
 * on SubscriptionTier, so a new tier value restyles the whole card on the next render. The card
 * never opens or closes itself: clicking the list header only raises OnToggleDropdown, and the
 * parent must flip IsDropdownOpen and pass it back before the chevron and content classes change.
 * BuildRenderTree draws the frame and hands BuildPlanContent to it as child content, and AddText
 * wraps each run of text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BriroBex.Portable.Common.DataEnums.Subscription;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Shadow = Brirobex.WebBlazor.Components.Enums.Shadow;

namespace Brirobex.WebBlazor.Components.Cards;

public class PlanCard : ComponentBase
{
    /// <summary>
    /// Expected to be set by the parent; it is shown as the large price, followed by a space and
    /// the shared pricing-format text.
    /// </summary>
    [Parameter] public string PricingInfo { get; set; } = null!;
    [Parameter] public PropertySubscriptionLevel SubscriptionTier { get; set; }
    [Parameter] public EventCallback OnToggleDropdown { get; set; }
    /// <summary>
    /// Must be set before the card renders, because BuildPlanContent loops over it directly; an
    /// empty list renders no feature rows, only the optional everything line.
    /// </summary>
    [Parameter] public List<string> Features { get; set; }
    [Parameter] public bool IsDropdownOpen { get; set; }
    /// <summary>
    /// Appended to the content div's class list, e.g. open gives "features-dropdown-content
    /// is-open" and closed gives "features-dropdown-content " with a trailing space.
    /// </summary>
    private string DropdownOpenClass => IsDropdownOpen ? "is-open" : "";

    /// <summary>
    /// Reads the same parameter as DropdownOpenClass, so the chevron and the content always switch
    /// state together.
    /// </summary>
    private string DropDownIconOpenClass => IsDropdownOpen
        ? "dropdown-chevron is-open"
        : "dropdown-chevron";

    /// <summary>
    /// Only the two middle tiers get an everything-in-the-previous-plan line, and this guard also
    /// keeps EverythingResource's empty fallback out of the output.
    /// </summary>
    private bool ShowEverythingResource =>
        SubscriptionTier is PropertySubscriptionLevel.Core or PropertySubscriptionLevel.Complete;

    private string Title
    {
        get
        {
            // Any value outside the four named tiers gives an empty title instead of throwing;
            // PlanDescription below follows the same rule.
            return SubscriptionTier switch
            {
                PropertySubscriptionLevel.Free => Resource.SubscriptionTypeFree,
                PropertySubscriptionLevel.Core => Resource.SubscriptionTypeCore,
                PropertySubscriptionLevel.Complete => Resource.SubscriptionTypeComplete,
                PropertySubscriptionLevel.Enterprise => Resource.SubscriptionTypeEnterprise,
                _ => ""
            };
        }
    }

    private string PlanDescription
    {
        get
        {
            return SubscriptionTier switch
            {
                PropertySubscriptionLevel.Free => Resource.PropertySubscriptionTypeFreeDescription,
                PropertySubscriptionLevel.Core => Resource.PropertySubscriptionTypeCoreDescription,
                PropertySubscriptionLevel.Complete => Resource.PropertySubscriptionTypeCompleteDescription,
                PropertySubscriptionLevel.Enterprise => Resource.PropertySubscriptionTypeEnterpriseDescription,
                _ => ""
            };
        }
    }

    private string Icon
    {
        get
        {
            // Free maps to an empty icon name, but that value is never rendered because
            // BuildPlanContent skips the featured icon for Free.
            return SubscriptionTier switch
            {
                PropertySubscriptionLevel.Core => "icon-layers-two-01",
                PropertySubscriptionLevel.Complete => "icon-layers-three-01",
                PropertySubscriptionLevel.Enterprise => "icon-lightning-01",
                _ => ""
            };
        }
    }

    private IconColor IconColor
    {
        get
        {
            // Only Complete differs; Free, Enterprise and any other value fall back to Brand.
            return SubscriptionTier switch
            {
                PropertySubscriptionLevel.Core => IconColor.Brand,
                PropertySubscriptionLevel.Complete => IconColor.BrandSecondary,
                _ => IconColor.Brand
            };
        }
    }

    private string DropdownColor
    {
        get
        {
            // Enterprise and unknown tiers get no background class, which leaves the container
            // class as "features-dropdown " with a trailing space.
            return SubscriptionTier switch
            {
                PropertySubscriptionLevel.Free => "dropdown-free-background-color",
                PropertySubscriptionLevel.Core => "dropdown-core-background-color",
                PropertySubscriptionLevel.Complete => "dropdown-complete-background-color",
                _ => ""
            };
        }
    }

    private MarkupString EverythingResource
    {
        get
        {
            // The resource text is wrapped as MarkupString, so it is inserted as raw HTML and not
            // escaped; any tags in those resource strings render as elements.
            return SubscriptionTier switch
            {
                PropertySubscriptionLevel.Core => new MarkupString(Resource.PlanFeaturesEverythingInFreePlus),
                PropertySubscriptionLevel.Complete => new MarkupString(Resource.PlanFeaturesEverythingInCorePlus),
                _ => new MarkupString()
            };
        }
    }

    private async Task OnClick()
    {
        // Only forwards the click and changes no local state, so whether the list is open depends
        // entirely on what the parent passes back.
        await OnToggleDropdown.InvokeAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // Setting the minimum and maximum width to the same value pins the card to exactly 284px,
        // whatever the length of its text.
        builder.AddAttribute(1, "style", "min-width: 284px; max-width: 284px");
        builder.OpenComponent<LayoutFrame>(2);
        builder.AddComponentParameter(3, "Class", "d-flex flex-column pa-0");
        builder.AddComponentParameter(4, "HasBorder", true);
        builder.AddComponentParameter(5, "BorderColor", BorderColor.Default);
        builder.AddComponentParameter(6, "Shadow", Shadow.Lg);
        // Passed as a RenderFragment, BuildPlanContent runs when LayoutFrame renders its child
        // content, and its sequence numbers form a separate space that starts again at 0.
        builder.AddComponentParameter(7, "ChildContent", (RenderFragment)BuildPlanContent);
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildPlanContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "plan-card-info");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "plan-card-heading");
        // Free plans show only the title in the heading, with no featured icon.
        if (SubscriptionTier != PropertySubscriptionLevel.Free)
        {
            builder.OpenComponent<BrirobexFeaturedIcon>(4);
            builder.AddComponentParameter(5, "Color", IconColor);
            builder.AddComponentParameter(6, "Icon", Icon);
            builder.AddComponentParameter(7, "Size", IconSize.Xxs);
            builder.CloseComponent();
        }
        AddText(builder, 8, FontColor.Tertiary, FontSize.TextLg, FontWeight.Semibold,
            content => content.AddContent(0, Title), "mr-1");
        builder.CloseElement();

        builder.OpenElement(9, "span");
        builder.AddAttribute(10, "class", "plan-pricing");
        AddText(builder, 11, FontColor.Primary, FontSize.DisplayMd, FontWeight.Bold,
            content => content.AddContent(0, PricingInfo));
        // A markup frame holding one space keeps the price and the pricing-format text from
        // running together.
        builder.AddMarkupContent(12, " ");
        AddText(builder, 13, FontColor.Tertiary, FontSize.TextXs, FontWeight.Regular,
            content => content.AddContent(0, Resource.PlanPricingFormat));
        builder.CloseElement();

        AddText(builder, 14, FontColor.Tertiary, FontSize.TextMd, FontWeight.Regular,
            content => content.AddContent(0, PlanDescription));
        // Closes plan-card-info, so the divider and the dropdown sit below the heading, price and
        // description block.
        builder.CloseElement();

        builder.OpenComponent<MudBlazor.MudDivider>(15);
        builder.AddComponentParameter(16, "Style", "border-color: var(--web-gray-200);");
        builder.CloseComponent();

        builder.OpenElement(17, "div");
        // For example, Core gives "features-dropdown dropdown-core-background-color".
        builder.AddAttribute(18, "class", "features-dropdown " + DropdownColor);

        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "features-dropdown-header");
        // The handler is created with this card as receiver, so the card re-renders after OnClick
        // finishes; what it shows still depends on the parent having updated IsDropdownOpen.
        builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
        AddText(builder, 22, FontColor.Primary, FontSize.TextSm, FontWeight.Semibold,
            content => content.AddContent(0, Resource.Features.ToUpper()));
        builder.OpenComponent<BrirobexIcon>(23);
        builder.AddComponentParameter(24, "Class", DropDownIconOpenClass);
        builder.AddComponentParameter(25, "Color", FontColor.Tertiary);
        builder.AddComponentParameter(26, "Size", IconSize.Sm);
        builder.AddComponentParameter(27, "Icon", "icon-chevron-down");
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "features-dropdown-content " + DropdownOpenClass);
        if (ShowEverythingResource)
        {
            AddText(builder, 30, FontColor.Tertiary, FontSize.TextSm, FontWeight.Regular,
                content => content.AddContent(0, EverythingResource));
        }
        // Every row reuses sequence numbers 31 to 37 and no key is set, so the diff pairs rows by
        // position; inserting a feature at the front updates the text of each later row in place.
        foreach (var feature in Features)
        {
            builder.OpenElement(31, "span");
            builder.AddAttribute(32, "class", "d-flex gap-3");
            builder.OpenComponent<BrirobexIcon>(33);
            builder.AddComponentParameter(34, "Icon", "icon-check-circle");
            builder.AddComponentParameter(35, "Size", IconSize.Sm);
            builder.AddComponentParameter(36, "Color", FontColor.Success);
            builder.CloseComponent();
            AddText(builder, 37, FontColor.Tertiary, FontSize.TextSm, FontWeight.Regular,
                content => content.AddContent(0, feature));
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Wraps an BrirobexText in its own region so callers pass one sequence number and the inner
    /// numbers start at 0 each time.
    /// </summary>
    private static void AddText(RenderTreeBuilder builder, int sequence, FontColor color, FontSize size,
        FontWeight weight, RenderFragment content, string? cssClass = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<BrirobexText>(0);
        builder.AddComponentParameter(1, "Color", (FontColor?)color);
        builder.AddComponentParameter(2, "Size", size);
        builder.AddComponentParameter(3, "Weight", weight);
        // With no class given, the Class parameter is not supplied at all, so BrirobexText keeps
        // its own default instead of receiving null.
        if (cssClass != null)
        {
            builder.AddComponentParameter(4, "Class", cssClass);
        }
        builder.AddComponentParameter(5, "ChildContent", content);
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
