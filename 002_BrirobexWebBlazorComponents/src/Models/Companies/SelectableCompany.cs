/*
 * Pairs a company name DTO with a flag for whether it is selected.
 */
namespace Brirobex.WebBlazor.Components.Models.Companies;

using Portable.Dtos.Companies;

public class SelectableCompany
{
    public CompanyNameDto Company { get; set; }
    public bool IsSelected { get; set; }
}
