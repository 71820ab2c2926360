/*
 * Carries a company wizard's completion state and, optionally, the company type selected in it.
 */
using static Brirobex.WebBlazor.Components.Companies.Wizard.AddCompanyWizard;
using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Components.Models.Companies;

public record CompanyAddedResult(CompanyWizardCompletedState CompanyWizardCompletedState, SelectedCompanyType? CompanyType = null);
