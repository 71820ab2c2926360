/*
 * Immutable record of a company's id, name and selected type, compared by value.
 */
namespace Brirobex.WebBlazor.Components.Models.Companies;

using BriroBex.Portable.Common.Enums;

public record CreatedCompany(long Id, string Name, SelectedCompanyType Type);
