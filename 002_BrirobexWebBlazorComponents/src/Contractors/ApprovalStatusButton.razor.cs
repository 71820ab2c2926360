/*
 * Code-behind for a button that shows one contractor approval status: the parent supplies the
 * Status, a selected flag and a click callback, and the status is turned into an icon name and a
 * CSS class.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BriroBex.Portable.Common.DataEnums.CompanyDocuments;
using BriroBex.Portable.Common.EnumExtensions;

namespace Brirobex.WebBlazor.Components.Contractors;

public partial class ApprovalStatusButton
{
    [Parameter]
    public EventCallback OnClick { get; set; }

    [Parameter]
    public bool IsSelected { get; set; }

    [Parameter]
    public ApprovalStatus Status { get; set; }

    /// <summary>
    /// Only Approved and Barred have an icon; any other status yields an empty string.
    /// </summary>
    private string Icon => Status switch
    {
        // ReSharper disable once UnreachableSwitchCase
        ApprovalStatus.Approved => "icon-check-verified-03",
        ApprovalStatus.Barred => "icon-bell-ringing-03",
        _ => ""
    };

    /// <summary>
    /// Uses the same mapping as Icon, so any other status yields an empty class name.
    /// </summary>
    private string Class => Status switch
    {
        // ReSharper disable once UnreachableSwitchCase
        ApprovalStatus.Approved => "is-approved",
        ApprovalStatus.Barred => "is-barred",
        _ => ""
    };
}
