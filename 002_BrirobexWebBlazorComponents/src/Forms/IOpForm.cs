namespace Brirobex.WebBlazor.Components.Forms;

/// <summary>
/// Fields register through Add and unregister through Remove, so a field that never calls Remove
/// stays part of Validate.
/// </summary>
public interface IOpForm
{
    /// <summary>
    /// Call all ValidationRules on the OpForm.
    /// </summary>
    Task<bool> Validate();

    void Add(IOpFormField formField);
    void Remove(IOpFormField formField);
}
