/*
 * Code-behind for a Blazor panel that edits a suggested property. Save rejects a record with no
 * details via an error snackbar, then validates the form, sends the property to the service, and
 * only on a true result closes the panel and asks the parent to refresh its table. Cancel closes
 * without saving.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.MonitoredProperties;

namespace Brirobex.WebBlazor.Components.OSI;

public partial class EditSuggestedProperty
{
    [Parameter] public SuggestedPropertyDto Property { get; set; }
    [Parameter] public string IndustryIdLabel { get; set; }

    [Parameter] public Action Close { get; set; }
    [Parameter] public Action UpdateTable { get; set; }

    [Parameter] public bool IsVisible { get; set; }

    /// <summary>
    /// When hidden, the "ml-100p" class is applied; when visible, no extra class is added.
    /// </summary>
    private string ContainerClass => IsVisible ? "" : "ml-100p";

    private MudForm _form;

    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private ISuggestedPropertyService SuggestedPropertyService { get; set; }

    private void Cancel()
    {
        _form.ResetValidation();
        Close.Invoke();
    }

    private async Task Save()
    {
        // This check runs before form validation, so a fully blank record gets this message rather
        // than field-level errors.
        if (PropertyEmpty())
        {
            Snackbar.Add(Resource.SuggestedPropertyHasToHaveSomeDetails, Severity.Error);
            return;
        }

        await _form.Validate();

        if (!_form.IsValid)
        {
            return;
        }

        var updateSuggestedProperty = await SuggestedPropertyService.UpdateSuggestedProperty(Property);

        // On a false result the panel stays open and the table is not refreshed. No message is
        // added here.
        if (!updateSuggestedProperty)
        {
            return;
        }

        Close.Invoke();
        UpdateTable.Invoke();
    }

    private bool PropertyEmpty()
    {
        // The record counts as empty only when every field is unset. For example, a lone Latitude
        // value makes it non-empty.
        return  string.IsNullOrEmpty(Property.Email)
                && string.IsNullOrEmpty(Property.Phone)
                && string.IsNullOrEmpty(Property.PropertyAddress)
                && string.IsNullOrEmpty(Property.PropertyName)
                && !Property.Latitude.HasValue
                && !Property.Longitude.HasValue
                && string.IsNullOrEmpty(Property.IndustryId);
    }
}
