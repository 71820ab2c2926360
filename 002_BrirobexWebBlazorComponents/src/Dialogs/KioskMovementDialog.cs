/*
 * Asks the kiosk user a biosecurity movement question for each monitoring company in turn, using
 * that company's OSI details, logo and name, with Yes and No buttons. HandleMonitoredJobDialogs
 * walks the list in order and calls ShowDialogForCompany for each company. ShowDialogForCompany
 * loads the company's details into the fields the render tree reads, re-renders, and waits on the
 * inherited Show() for the answer. The first Yes stops the walk: the companies after it are saved
 * on KioskService.CurrentUser, and the caller's form action runs for the chosen company. If every
 * answer is No, nothing is saved and false is returned.
 */
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Kiosk;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Dialogs;

public class KioskMovementDialog : ConfirmationDialog
{
    [Inject]
    NavigationManager NavigationManager { get; set; }

    [Inject]
    IKioskService KioskService { get; set; }

    /// <summary>
    /// These three are replaced for each company by ShowDialogForCompany. The render tree reads
    /// them for the image source, its alt text and the heading.
    /// </summary>
    private string OsiCompanyLogoUrl { get; set; }
    private string OsiCompanyName { get; set; }
    private string BiosecurityQuestion { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenComponent<BaseIconDialog>(0);
        builder.AddComponentParameter(1, "IsVisible", IsVisible);
        builder.AddComponentParameter(2, "IsVisibleChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, IsVisibleChanged));
        builder.AddComponentParameter(3, "Icon", "icon-biosecurity-1");
        builder.AddComponentParameter(4, "IconColor", IconColor.Red);
        builder.AddComponentParameter(5, "Style", "max-width: 400px;");
        builder.AddComponentParameter(6, "Heading", BiosecurityQuestion);
        builder.AddComponentParameter(7, "DisableBackdropClick", true);
        builder.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenElement(9, "div");
            __builder2.AddAttribute(10, "class", "d-flex align-center gap-2");
            __builder2.OpenComponent<BrirobexText>(11);
            __builder2.AddComponentParameter(12, nameof(BrirobexText.Color), Brirobex.WebShared.Enums.FontColor.Black);
            __builder2.AddComponentParameter(13, nameof(BrirobexText.Size), Brirobex.WebShared.Enums.FontSize.Medium);
            __builder2.AddComponentParameter(14, nameof(BrirobexText.Weight), Brirobex.WebShared.Enums.FontWeight.Regular);
            __builder2.AddComponentParameter(15, "Style", "width: 160px;");
            __builder2.AddAttribute(16, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(17, Resource.BiosecurityProtectionInPartnershipWith);
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(18, "\r\n            ");
            __builder2.OpenElement(19, "img");
            __builder2.AddAttribute(20, "src", OsiCompanyLogoUrl);
            __builder2.AddAttribute(21, "alt", OsiCompanyName);
            __builder2.AddAttribute(22, "style", "max-height: 80px; max-width: 400px;");
            __builder2.CloseElement();
            __builder2.CloseElement();
        }
        ));
        builder.AddAttribute(23, "Actions", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<BrirobexButton>(24);
            __builder2.AddComponentParameter(25, nameof(BrirobexButton.Type), ButtonType.Primary);
            // Yes and No map to the inherited yes and no actions. ShowDialogForCompany treats any
            // result other than DialogResult.Yes as a No.
            __builder2.AddComponentParameter(26, nameof(BrirobexButton.OnClick), Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnYesAction));
            __builder2.AddComponentParameter(27, nameof(BrirobexButton.FullWidth), true);
            __builder2.AddAttribute(28, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(29, Resource.Yes);
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(30, "\r\n        ");
            __builder2.OpenComponent<BrirobexButton>(31);
            __builder2.AddComponentParameter(32, nameof(BrirobexButton.Type), ButtonType.Tertiary);
            __builder2.AddComponentParameter(33, nameof(BrirobexButton.OnClick), Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnNoAction));
            __builder2.AddComponentParameter(34, nameof(BrirobexButton.FullWidth), true);
            __builder2.AddAttribute(35, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(36, Resource.No);
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        builder.CloseComponent();
    }

    /// <summary>
    /// Returns true once a company gets Yes and its form action has been awaited, and false when
    /// every company gets No or the list is empty. For example, with companies A, B and C, No on A
    /// and Yes on B, the list saved on CurrentUser is [C] and showFormAction receives B.
    /// </summary>
    public async Task<bool> HandleMonitoredJobDialogs(List<KioskMonitoringCompanyDto> monitoringCompanies, Func<KioskMonitoringCompanyDto, Task> showFormAction)
    {
        // A copy is trimmed instead of the list itself, because removing from a list inside its
        // own foreach would throw.
        List<KioskMonitoringCompanyDto> monitoringCompaniesRemainingToCheck = monitoringCompanies.ToList();

        foreach (KioskMonitoringCompanyDto monitoringCompany in monitoringCompanies)
        {
            // Dropping the head on each pass keeps the copy equal to the companies after the
            // current one; at A in [A, B, C] it holds [B, C].
            monitoringCompaniesRemainingToCheck.RemoveAt(0);

            if (await ShowDialogForCompany(monitoringCompany))
            {
                // Saved before the form action is awaited, so the remaining companies are already
                // on the current user while that action runs.
                KioskService.CurrentUser.MonitoringCompaniesRemainingToCheck = monitoringCompaniesRemainingToCheck;
                await showFormAction(monitoringCompany);

                return true;
            }
        }

        // False is returned if all users answered NO and no more monitoring companies are left
        return false;
    }

    /// <summary>
    /// Fills the fields for this company and renders before opening the dialog, then returns
    /// whether the answer was Yes.
    /// </summary>
    private async Task<bool> ShowDialogForCompany(KioskMonitoringCompanyDto monitoringCompany)
    {
        OsiCompanyLogoUrl = monitoringCompany.OsiDetails.CompanyLogoUrl;
        OsiCompanyName = monitoringCompany.OsiDetails.CompanyName;
        BiosecurityQuestion = monitoringCompany.OsiDetails.PromptRecordMovementTitle;

        // The parameters need to be sent to the child component before being shown
        await InvokeAsync(StateHasChanged);
        // Yielding lets the render queued by StateHasChanged run before Show() opens the dialog
        // with this company's heading and logo.
        await Task.Yield();

        return await Show() == DialogResult.Yes;
    }
}
