/*
 * Lets a user edit the company contact shared by one or more visited properties in one dialog.
 * StartEditing takes the selected properties, fills EditingModel from their contacts and shows the
 * dialog. SaveChanges validates the form and sends the model, the property ids and the company id
 * loaded at initialization to VisitedPropertiesService. On success it writes one new ContactDto
 * onto each selected property and then invokes OnContactsSaved. _affectedProperties carries the
 * selection between the two calls, so StartEditing has to run before SaveChanges.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Models.Properties;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Helpers;
using System.Linq;
using BriroBex.Portable.Common.Extensions;
using Portable.Dtos.Users;
using Brirobex.WebBlazor.Components.Models.Properties.VisitedProperties;

namespace Brirobex.WebBlazor.Components.Dialogs
{
    public partial class EditVisitedPropertyContactDialog : ComponentBase
    {
        /// <summary>
        /// Receives the list passed to StartEditing once a save succeeds, after each property's
        /// CompanyContact has been replaced.
        /// </summary>
        [Parameter] public EventCallback<List<VisitedPropertyModel>> OnContactsSaved { get; set; }

        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IVisitedPropertiesService VisitedPropertiesService { get; set; }
        [Inject] private IUserService UserService { get; set; }

        private VisitedPropertyContactModel EditingModel { get; set; } = new();
        /// <summary>
        /// Holds the caller's list reference rather than a copy, so the contact replacement in
        /// SaveChanges also changes the caller's models.
        /// </summary>
        private List<VisitedPropertyModel> _affectedProperties = new();

        private bool _isVisible;
        private MudForm _formRef;
        private bool _isValid;

        /// <summary>
        /// Stays 0 when the logged-in user has no active company, and that 0 is then sent with the
        /// edit request.
        /// </summary>
        private long _companyId;

        protected override async Task OnInitializedAsync()
        {
            var user = await UserService.GetLoggedInUserAsync(false);
            if (user.ActiveCompanyId is not null)
            {
                _companyId = (long)user.ActiveCompanyId;
            }
        }

        public void StartEditing(List<VisitedPropertyModel> visitedProperties)
        {
            _affectedProperties = visitedProperties;

            // There is one entry per property, so the switch counts properties; the count is 0
            // only for an empty list.
            var contacts = visitedProperties.Select(vp => vp.CompanyContact).ToList();

            switch (contacts.Count)
            {
                case 0:
                    SetEditingModelToNull();
                    break;
                case 1:
                    SetEditingModelToOnlyContact(contacts);
                    break;
                default:
                    SetEditingModelToContacts(contacts);
                    break;
            }

            _isVisible = true;
            InvokeAsync(StateHasChanged);
        }

        private void SetEditingModelToNull()
        {
            EditingModel.FirstName = null;
            EditingModel.LastName = null;
            EditingModel.Email = null;
            EditingModel.PhoneCountryCode = null;
            EditingModel.PhoneNumber = null;
        }

        private void SetEditingModelToOnlyContact(List<ContactDto> contacts)
        {
            var contact = contacts.First();

            EditingModel.FirstName = contact.FirstName;
            EditingModel.LastName = contact.LastName;
            EditingModel.Email = contact.Email;
            EditingModel.PhoneCountryCode = BriroBex.Portable.Common.Utils.PhoneUtils.GetCountryCodeFromPhoneNumber(contact.PhoneNumber);
            EditingModel.PhoneNumber = BriroBex.Portable.Common.Utils.PhoneUtils.GetNationalNumberFromPhoneNumber(contact.PhoneNumber);
        }

        private void SetEditingModelToContacts(List<ContactDto> contacts)
        {
            var firstContact = contacts.First();

            var firstContactNumber = firstContact.PhoneNumber.FormatPhoneNumber();

            // Each field keeps the first contact's value only when all contacts agree, otherwise
            // it is left blank. For example, first names Ann, Ann, Bob give a null first name,
            // while three identical emails keep that email.
            var allSameNumber = contacts.All(c => c.PhoneNumber.FormatPhoneNumber() == firstContactNumber);

            // Holds the shared formatted number, or null when the numbers differ; the two
            // PhoneUtils calls below split it into a country code and a national number.
            var countryCode = allSameNumber ? firstContactNumber : null;

            EditingModel.FirstName =
                contacts.All(c => c.FirstName == firstContact.FirstName) ? firstContact.FirstName : null;

            EditingModel.LastName =
                contacts.All(c => c.LastName == firstContact.LastName) ? firstContact.LastName : null;

            EditingModel.Email = contacts.All(c => c.Email == firstContact.Email) ? firstContact.Email : null;

            EditingModel.PhoneCountryCode = BriroBex.Portable.Common.Utils.PhoneUtils.GetCountryCodeFromPhoneNumber(countryCode);
            EditingModel.PhoneNumber = BriroBex.Portable.Common.Utils.PhoneUtils.GetNationalNumberFromPhoneNumber(countryCode);

        }

        private void CloseDialog() => _isVisible = false;

        private async Task SaveChanges()
        {
            // While _isValid is false after validation, nothing is sent and the dialog stays open.
            await _formRef.Validate();

            if (!_isValid)
            {
                return;
            }

            var propertyIds = _affectedProperties.Select(vp => vp.PropertyId).ToList();

            var result = await VisitedPropertiesService.EditPropertiesContact(_companyId, propertyIds, EditingModel);

            if (result)
            {
                // This single instance is assigned to every affected property, so they all share
                // one contact object; the phone is stored as the model's combined FullPhoneNumber.
                ContactDto newContact = new()
                {
                    FirstName = EditingModel.FirstName,
                    LastName = EditingModel.LastName,
                    Email = EditingModel.Email,
                    PhoneNumber = EditingModel.FullPhoneNumber
                };

                foreach (var property in _affectedProperties)
                {
                    property.CompanyContact = newContact;
                }

                // The dialog hides before the callback and the snackbar run; a false result leaves
                // it open with no message.
                _isVisible = false;
                await OnContactsSaved.InvokeAsync(_affectedProperties);
                
                Snackbar.Add(Resources.Resource.VisitedPropertiesEdited, Severity.Success);
            }
        }
    }
}
