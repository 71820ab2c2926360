/*
 * Holds an upload's id, description, link and browser file. Copy and EqualsForUpdate let a working
 * copy be compared against the original to see whether an edit changed anything. The interface
 * adds a default validity check that runs the description through a validator built from
 * IEditablePropertyRulesModel.MaxFileDescriptionLength.
 */
using System;
using Microsoft.AspNetCore.Components.Forms;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Models.Properties.Rules;

namespace Brirobex.WebBlazor.Components.Models.Properties.Files;

public class FileUploadModel : IEditableFileUploadModel
{
    public string? FileId { get; set; }

    public string? FileDescription { get; set; }

    public IBrowserFile? FileObject { get; set; }

    public string? FileLink { get; set; }

    public FileUploadModel Copy()
    {
        var copy = new FileUploadModel();
        // Delegates to the field-copying overload, so both copy routes assign the same four
        // properties.
        copy.Copy(this);
        return copy;
    }

    public void Copy(FileUploadModel toCopy)
    {
        FileId = toCopy.FileId;
        FileDescription = toCopy.FileDescription;
        FileLink = toCopy.FileLink;
        // Only the reference is copied, so the copy and the source share one IBrowserFile.
        FileObject = toCopy.FileObject;
    }

    public bool EqualsForUpdate(FileUploadModel model)
    {
        // A null model is never equal.
        if (model is null) return false;
        // FileObject is an interface type, so == here compares references: the check passes only
        // when both models hold the very same browser file instance.
        return FileId == model.FileId
               && FileDescription == model.FileDescription
               && FileLink == model.FileLink
               && FileObject == model.FileObject;
    }
}

public interface IEditableFileUploadModel
{
    /// <summary>
    /// Valid when the validator returns null, meaning it produced no error message for the
    /// description.
    /// </summary>
    public bool IsValid => GetFileDescriptionErrors.Invoke(FileDescription) is null;

    public Func<string?, string?> GetFileDescriptionErrors =>
        CommonValidators.RequiredStringWithMaxLengthValidator(IEditablePropertyRulesModel.MaxFileDescriptionLength);

    /// <summary>
    /// Builds a FileUploadModel carrying the same four values, with FileObject shared rather than
    /// duplicated.
    /// </summary>
    public IEditableFileUploadModel Copy() => new FileUploadModel
    {
        FileId = FileId,
        FileDescription = FileDescription,
        FileObject = FileObject,
        FileLink = FileLink
    };

    string? FileId { get; set; }
    string? FileDescription { get; set; }
    IBrowserFile? FileObject { get; set; }
    string? FileLink { get; set; }
}
