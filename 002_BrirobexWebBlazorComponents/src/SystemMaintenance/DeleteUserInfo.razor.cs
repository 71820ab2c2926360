/*
 * Renders a read-only summary of a user targeted for deletion from a DeleteUserConfirmationDto.
 * When the lookup found nothing, it shows only the search term. Otherwise it lists the user's
 * identity, roles, company and property counts, confirmation flags and registration type, each as
 * a line of BrirobexText through AddText. It ends with a Can Delete line colored green or red.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BriroBex.Portable.Common.EnumExtensions;
using Portable.Dtos.SystemMaintenance;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.SystemMaintenance;

public class DeleteUserInfo : ComponentBase
{
    /// <summary>
    /// Must be set before rendering, since BuildRenderTree dereferences it without a null check.
    /// </summary>
    [Parameter]
    public DeleteUserConfirmationDto DeleteInfo { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // The two branches use disjoint sequence numbers (1 versus 2 to 15), so when NotFound
        // flips, the diff replaces content instead of pairing unrelated frames.
        if (DeleteInfo.NotFound)
        {
            AddText(builder, 1, "Term: " + DeleteInfo.NotFoundTerm, FontSize.Large, FontWeight.Bold);
        }
        else
        {
            AddText(builder, 2, "Email: " + DeleteInfo.Email, FontSize.Large, FontWeight.Bold);
            // Only Email is large; ID and Name are small, and the remaining lines keep
            // BrirobexText's default size.
            AddText(builder, 3, $"ID: {DeleteInfo.UserId}", FontSize.Small);
            AddText(builder, 4, "Name: " + DeleteInfo.Name, FontSize.Small);
            AddText(builder, 5, "Phone number: " + DeleteInfo.PhoneNumber);
            AddText(builder, 6, "Roles: " + DeleteInfo.Roles);
            AddText(builder, 7, $"Number of companies: {DeleteInfo.NumberOfCompanies}");
            AddText(builder, 8, $"Number of admin companies: {DeleteInfo.NumberOfAdminCompanies}", weight: FontWeight.Bold);
            AddText(builder, 9, $"Number of properties as admin: {DeleteInfo.NumberOfPropertiesAdmin}");
            AddText(builder, 10, $"Number of properties on Billing Account: {DeleteInfo.NumberOfPropertiesBilling}");
            AddText(builder, 11, $"Number of properties as team member: {DeleteInfo.NumberOfPropertiesMember}");
            AddText(builder, 12, $"Confirmed email: {DeleteInfo.HasConfirmedEmail}");
            AddText(builder, 13, $"Agreed to T&C: {DeleteInfo.HasAgreedToTermsAndConditions}");
            // RegisteredFrom is shown by its localized description rather than by its enum member
            // name.
            AddText(builder, 14, "Registration type: " + EnumExtensions.GetLocalizedDescription(DeleteInfo.RegisteredFrom));

            builder.OpenComponent<BrirobexText>(15);
            builder.AddAttribute(16, "Weight", FontWeight.Bold);
            // Green when CanDelete is true, red otherwise; the same boolean prints as True or
            // False in the text below.
            builder.AddAttribute(17, "Color", (FontColor?)(DeleteInfo.CanDelete ? FontColor.Green : FontColor.Red));
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Can Delete: " + DeleteInfo.CanDelete)));
            builder.CloseComponent();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Size and Weight are added only when given, so BrirobexText keeps its own defaults otherwise.
    /// Each call is wrapped in a region so its inner sequences stay separate from the caller's.
    /// </summary>
    private static void AddText(RenderTreeBuilder builder, int sequence, string text, FontSize? size = null, FontWeight? weight = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<BrirobexText>(0);
        if (size.HasValue)
            builder.AddAttribute(1, "Size", size.Value);
        if (weight.HasValue)
            builder.AddAttribute(2, "Weight", weight.Value);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
