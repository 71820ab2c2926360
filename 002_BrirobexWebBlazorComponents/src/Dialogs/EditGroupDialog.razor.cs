/*
 * Edits a property group's name. OnParametersSet copies Group's name into GroupName, and the form
 * edits that copy. Save writes it back to Group, sends it to IPropertyGroupService, raises
 * Updated, then closes the dialog.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Services.Property;
using Portable.Dtos.FarmContent;

namespace Brirobex.WebBlazor.Components.Dialogs;

public partial class EditGroupDialog
{
    [Parameter] public long                      CompanyId        { get; set; }
    [Parameter] public bool                      IsVisible        { get; set; }
    [Parameter] public EventCallback<bool>       IsVisibleChanged { get; set; }
    [Parameter] public PropertyGroupDto?         Group            { get; set; }
    [Parameter] public EventCallback             Updated         { get; set; }
    [Inject]    private IPropertyGroupService?   GroupService      { get; set; }
    private        bool                _isFormValid;
    private string?                    GroupName { get; set; }
    /// <summary>
    /// Runs on every parameter update, so a re-render from the parent replaces unsaved typing;
    /// Group must be set or this throws.
    /// </summary>
    protected override void OnParametersSet() { GroupName = Group!.GroupName; }

    private async Task Save()
    {
        Group!.GroupName = GroupName!;

        var propertyGroupUpsertDto = new PropertyGroupUpsertDto() { GroupName = GroupName! };
        await GroupService!.UpdateGroup(CompanyId, Group.GroupId, propertyGroupUpsertDto);
        await Updated.InvokeAsync();

        // Raising IsVisibleChanged lets a two-way bound parent see that the dialog closed.
        IsVisible = false;
        await IsVisibleChanged.InvokeAsync(IsVisible);
    }
}
