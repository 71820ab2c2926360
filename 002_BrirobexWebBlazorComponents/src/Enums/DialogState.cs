/*
 * Names the four dialog steps, from inviting one member to Finish.
 */
namespace Brirobex.WebBlazor.Components.Enums;

public enum DialogState
{
    InviteSingleMember,
    UploadCsv,
    UploadCsvValidation,
    Finish
}
