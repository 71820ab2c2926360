/*
 * Holds one browser-selected file with its document name and an optional expiry date.
 */
using Microsoft.AspNetCore.Components.Forms;

namespace Brirobex.WebBlazor.Components.Models.Companies;

internal class CompanyDocumentModel : ICompanyDocumentModel
{
    public IBrowserFile File { get; set; }
    public string DocumentName { get; set; }
    public DateTime? ExpiryDate { get; set; }
}
