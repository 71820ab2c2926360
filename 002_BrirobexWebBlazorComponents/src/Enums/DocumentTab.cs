/*
 * Names the two document tabs: Uploaded (0) and Received (1).
 */
namespace Brirobex.WebBlazor.Components.Enums;

public enum DocumentTab
{
    Uploaded,
    Received
}
