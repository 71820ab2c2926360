namespace Brirobex.WebBlazor.Components.Enums;

public enum TracingConnectionType
{
    /// <summary>
    /// Identifies the connection goes toward next phase
    /// </summary>
    Forward,

    /// <summary>
    /// Identifies the connection goes toward previous phase
    /// </summary>
    Back,

    /// <summary>
    /// Identifies the connection is on the same phase
    /// </summary>
    Path
}
