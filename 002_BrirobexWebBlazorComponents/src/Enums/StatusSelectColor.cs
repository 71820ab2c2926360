using System.Diagnostics.CodeAnalysis;

namespace Brirobex.WebBlazor.Components.Enums;

/// <summary>
/// The suppression stops the naming inspection from flagging this enum.
/// </summary>
[SuppressMessage("ReSharper", "InconsistentNaming")]
public enum StatusSelectColor
{
    Info,

    Success,

    Warning,

    Error,

    Misc
}
