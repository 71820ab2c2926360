namespace Brirobex.WebBlazor.Components.Enums;

/// <summary>
/// The values are spaced in steps of 5 so that new states can be inserted between them without
/// renumbering the stored ones.
/// </summary>
public enum FinishedType
{
    /// <summary>
    /// The user rejected setting up biosecurity
    /// </summary>
    NoBiosecurity = 0,

    /// <summary>
    /// requested to join
    /// </summary>
    RequestedToJoin = 5,

    /// <summary>
    /// Came back to set up later
    /// </summary>
    FinishSetupLater = 10,

    /// <summary>
    /// Filled in some INRAs
    /// </summary>
    Contributed = 15,

    /// <summary>
    /// came back and reject the biosec
    /// </summary>
    CompanyAdminFinishSetupLater = 20,

    /// <summary>
    /// This has the highest value, so code that compares states by number will treat it as the last
    /// stage.
    /// </summary>
    SetupFinished = 25
}
