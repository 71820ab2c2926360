/*
 * Names three trial details states: Info, Role and Industry.
 */
namespace Brirobex.WebBlazor.Components.Enums;

public enum TrialDetailsState
{
    Info,
    Role,
    Industry
}
