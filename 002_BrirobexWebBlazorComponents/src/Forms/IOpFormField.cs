namespace Brirobex.WebBlazor.Components.Forms;

public interface IOpFormField
{
    /// <summary>
    /// From the OpFormField's perspective, validate its value based on its type's definition.
    /// <br /><br />
    /// This is used by the OpForm to act as a containerised parent do any validation that is done with any OpFormFields within it.
    /// </summary>
    Task<bool> Validate();

    /// <summary>
    /// Returns the DOM id of the field, for example so a form can focus or scroll to a field that
    /// failed validation.
    /// </summary>
    string GetElementId();
}
