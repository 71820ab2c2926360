/*
 * Renders a kiosk step, inside KioskTemplate, where the visitor picks one of several users listed
 * in Users, each shown as a checkbox row labelled with the name and, when present, the company.
 * The checked row's position is held in SelectedUserIndex, where -1 means nothing is chosen, and
 * that value both marks which box is checked and disables the Next footer button. Next hands the
 * selected model to OnUserSelected, and Back clears the choice before raising OnBackClicked. The
 * parent owns IsNextPageLoading, which disables Next and shows its loading state while the
 * following page is prepared.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Templates;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Kiosk;

public class PhoneUserSelector : ComponentBase
{
    [Parameter] public long PropertyId { get; set; } = default!;
    [Parameter] public string AuthCode { get; set; } = default!;
    [Parameter] public EventCallback<UserDisambiguationModel> OnUserSelected { get; set; }
    [Parameter] public EventCallback OnBackClicked { get; set; }
    [Parameter] public int? SecondsBeforeRedirect { get; set; }
    [Parameter] public bool IsNextPageLoading { get; set; }
    [Parameter] public List<UserDisambiguationModel> Users { get; set; } = new();

    /// <summary>
    /// Position in Users of the checked row, or -1 when none; it survives re-renders and is reset
    /// only by the Back handler, so it tracks a list position rather than a particular user.
    /// </summary>
    private int SelectedUserIndex { get; set; } = -1;

    /// <summary>
    /// Feeds the Next button's Disabled flag, so ConfirmUserSelection can only be clicked after
    /// CheckedChanged has stored a real index.
    /// </summary>
    private bool UsersSelectionNextDisabled => SelectedUserIndex == -1;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KioskTemplate>(0);
        builder.AddComponentParameter(1, "PropertyId", PropertyId);
        builder.AddComponentParameter(2, "AuthCode", AuthCode);
        builder.AddComponentParameter(3, "KioskSecondsBeforeAutoRedirect", SecondsBeforeRedirect);
        builder.AddAttribute(4, "Body", (RenderFragment)(body =>
        {
            body.OpenElement(5, "div");

            body.OpenComponent<BrirobexText>(6);
            body.AddComponentParameter(7, "Size", FontSize.Title);
            body.AddComponentParameter(8, "Responsive", true);
            body.AddComponentParameter(9, "Weight", FontWeight.Bold);
            body.AddComponentParameter(10, "Class", "mt-4 mb-2 mt-sm-6");
            body.AddAttribute(11, "ChildContent", (RenderFragment)(content => content.AddContent(12, Resource.ConfirmDetails)));
            body.CloseComponent();

            body.OpenComponent<BrirobexText>(14);
            body.AddComponentParameter(15, "Size", FontSize.Subtitle);
            body.AddComponentParameter(16, "Responsive", true);
            body.AddAttribute(17, "ChildContent", (RenderFragment)(content => content.AddContent(18, Resource.SamePhoneUsersSelectionSubHeader)));
            body.CloseComponent();

            for (var i = 0; i < Users.Count; i++)
            {
                var isChecked = SelectedUserIndex == i;
                // Copies the loop counter because a C# for-loop shares one variable across
                // iterations; capturing i directly would give every callback the value
                // Users.Count.
                var index = i;
                var user = Users[index];
                // With a name N and a non-blank company C the label is Resource.UserAtCompany
                // formatted with N and C; a blank or whitespace company gives just N, and a null
                // name becomes an empty string.
                var text = !string.IsNullOrWhiteSpace(user.CompanyName)
                    ? string.Format(Resource.UserAtCompany, user.FullName ?? "", user.CompanyName)
                    : user.FullName ?? "";

                body.OpenElement(19, "div");
                body.AddAttribute(20, "class", "d-flex flex-row");
                body.OpenComponent<KioskCheckBox>(21);
                body.AddComponentParameter(22, "Text", text);
                body.AddComponentParameter(23, "IsChecked", isChecked);
                // The bool the checkbox reports is ignored, so any change on a row selects that
                // row's index.
                body.AddComponentParameter(24, "IsCheckedChanged", EventCallback.Factory.Create<bool>(this, () => CheckedChanged(index)));
                body.AddComponentParameter(25, "CanDeselect", false);
                body.CloseComponent();
                body.CloseElement();
            }

            body.CloseElement();
        }));
        builder.AddAttribute(26, "FooterLeft", (RenderFragment)(footer =>
        {
            footer.OpenComponent<KioskBackButton>(27);
            footer.AddComponentParameter(28, "OnButtonClicked", EventCallback.Factory.Create(this, UsersSelectionBackClicked));
            footer.CloseComponent();
        }));
        builder.AddAttribute(29, "FooterRight", (RenderFragment)(footer =>
        {
            footer.OpenComponent<KioskFooterButton>(30);
            footer.AddComponentParameter(31, "Text", Resource.Next);
            footer.AddComponentParameter(32, "IconEnd", "icon-chevron-right");
            footer.AddComponentParameter(33, "Color", KioskButtonColor.Primary);
            // Disabled while nothing is chosen or while the parent reports loading, which also
            // prevents a second confirmation during the load.
            footer.AddComponentParameter(34, "Disabled", UsersSelectionNextDisabled || IsNextPageLoading);
            footer.AddComponentParameter(35, "OnButtonClicked", EventCallback.Factory.Create<MouseEventArgs>(this, ConfirmUserSelection));
            footer.AddComponentParameter(36, "Loading", IsNextPageLoading);
            footer.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private async Task ConfirmUserSelection()
    {
        // Looks the user up by position at click time, relying on the Disabled guard to keep the
        // index off -1.
        var selectedUser = Users[SelectedUserIndex];
        await OnUserSelected.InvokeAsync(selectedUser);
    }

    private async Task UsersSelectionBackClicked()
    {
        // Cleared before notifying the parent so that, if this instance is shown again, no row
        // starts checked and Next is disabled.
        SelectedUserIndex = -1;
        await OnBackClicked.InvokeAsync();
    }

    private void CheckedChanged(int index)
    {
        // Because the callback is created with this component as receiver, the assignment is
        // followed by a re-render that recomputes isChecked for every row, leaving only this one
        // checked.
        SelectedUserIndex = index;
    }
}
