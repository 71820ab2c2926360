/*
 * Chooses whether a document's adder is shown as a user or a company.
 */
namespace Brirobex.WebBlazor.Components.Enums;

public enum DocumentAddedByDisplayMode
{
    User,
    Company
}
