/*
 * Holds an emergency plan's service numbers, main contact, uploaded file, map locations and custom
 * contacts. Copy duplicates the file model, each location and each contact, so an edited copy can
 * later be checked against the original with EqualsForUpdate. GetBounds gives the box enclosing
 * every location.
 */
using GeoJSON.Net.Geometry;
using Brirobex.WebBlazor.Components.Models.Properties.Files;

namespace Brirobex.WebBlazor.Components.Models.Properties.Rules;

public class EmergencyPlanModel
{
    public string? EmergencyServiceNumber { get; set; }
    public string? RapidNumber { get; set; }
    public string? ContactName { get; set; }
    public string? ContactPhoneCountryCode { get; set; }
    public string? ContactPhone { get; set; }
    public FileUploadModel? FileUploadModel { get; set; }
    public List<EmergencyLocationModel> EmergencyLocations { get; set; } = new();
    public List<EmergencyContactModel> CustomContacts { get; set; } = new();

    internal EmergencyPlanModel Copy()
    {
        var model = new EmergencyPlanModel();
        model.Copy(this);
        return model;
    }

    private void Copy(EmergencyPlanModel toCopy)
    {
        EmergencyServiceNumber = toCopy.EmergencyServiceNumber;
        RapidNumber = toCopy.RapidNumber;
        ContactName = toCopy.ContactName;
        ContactPhoneCountryCode = toCopy.ContactPhoneCountryCode;
        ContactPhone = toCopy.ContactPhone;
        // The source must have a FileUploadModel; a null one throws here.
        FileUploadModel = toCopy.FileUploadModel!.Copy();
        EmergencyLocations = toCopy.EmergencyLocations.Select(loc => loc.Copy()).ToList();
        CustomContacts = toCopy.CustomContacts.Select(c => c.Copy()).ToList();
    }

    /// <summary>
    /// Returns true only when every scalar field, the file model, the location list in order using
    /// EmergencyLocationModel.Equals, and the custom contacts all match; a null argument returns
    /// false.
    /// </summary>
    internal bool EqualsForUpdate(EmergencyPlanModel model)
    {
        if (model is null)
        {
            return false;
        }

        return EmergencyServiceNumber == model.EmergencyServiceNumber
               && RapidNumber == model.RapidNumber
               && ContactName == model.ContactName
               && ContactPhoneCountryCode == model.ContactPhoneCountryCode
               && ContactPhone == model.ContactPhone
               && FileUploadModel!.EqualsForUpdate(model.FileUploadModel)
               && EmergencyLocations.SequenceEqual(model.EmergencyLocations)
               && CustomContactsChanged(model.CustomContacts);
    }

    /// <summary>
    /// Returns true when both lists have the same length and each contact matches the one at the
    /// same index on all four fields; a reordering counts as a difference.
    /// </summary>
    private bool CustomContactsChanged(List<EmergencyContactModel> originalContacts)
    {
        if (CustomContacts.Count != originalContacts.Count)
        {
            return false;
        }

        for (var i = 0; i < originalContacts.Count; i++)
        {
            if (CustomContacts[i].Name != originalContacts[i].Name ||
                CustomContacts[i].Type != originalContacts[i].Type ||
                CustomContacts[i].PhoneNumberCountryCode != originalContacts[i].PhoneNumberCountryCode ||
                CustomContacts[i].PhoneNumber != originalContacts[i].PhoneNumber)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Scans every MapObjectModel position of every location. For points (1, 5) and (3, 2) given as
    /// (latitude, longitude), it returns south 1, west 2, north 3, east 5. With no positions, all
    /// four values are zero.
    /// </summary>
    internal (double south, double west, double north, double east) GetBounds()
    {
        var locations = EmergencyLocations
            .SelectMany(l => l.Locations.Select(mo => mo.Position)).ToList();

        if (!locations.Any())
        {
            return (0, 0, 0, 0);
        }

        var southLatitude = locations.Min(p => p.Latitude);
        var northLatitude = locations.Max(p => p.Latitude);
        var westLongitude = locations.Min(p => p.Longitude);
        var eastLongitude = locations.Max(p => p.Longitude);

        return (southLatitude, westLongitude, northLatitude, eastLongitude);
    }
}
