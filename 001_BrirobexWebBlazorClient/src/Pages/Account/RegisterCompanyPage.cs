/*
 * Hosts the add-company wizard inside the registration layout, passing it the options read from
 * the query string. On initialisation it records in the shared registration state that the company
 * email step is complete. When the wizard reports completion, it maps how the company was added to
 * an onboarding pathway. It then sends that pathway to Segment in an identify call keyed by the
 * logged-in user's email.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Companies.Wizard;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Models.Companies;
using Brirobex.WebBlazor.Components.Registration;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Portable.Dtos.User;
using Shared.Tools;
using System.Collections.Generic;

namespace Brirobex.WebBlazor.Client.Pages.Account
{
    [Route("/Register/AddCompany")]
    [Layout(typeof(RegisterLayout))]
    public class RegisterCompanyPage : ComponentBase
    {
        /// <summary>
        /// The query parameters are nullable, so a missing value reaches the wizard as null rather
        /// than false or zero, except ClaimAll, which is defaulted below.
        /// </summary>
        [Parameter, SupplyParameterFromQuery]
        public bool? ContinueSetup { get; set; }

        [Parameter, SupplyParameterFromQuery]
        public long? CompanyId { get; set; }

        [Parameter, SupplyParameterFromQuery]
        public long? PreCompanyId { get; set; }

        [Parameter, SupplyParameterFromQuery]
        public bool? ClaimAll { get; set; }

        [Inject]
        private ISettings Settings { get; set; } = default!;
        [Inject]
        private IJSRuntime Js { get; set; } = null!;
        [Inject]
        private IUserService UserService { get; set; } = null!;
        [Inject]
        private IRegistrationState RegistrationState { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BrirobexPageTitle>(0);
            builder.AddComponentParameter(1, "Title", Resource.Company);
            builder.CloseComponent();

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "register-layout-content");

            builder.OpenComponent<RegisterLayoutHeader>(4);
            builder.CloseComponent();

            builder.OpenComponent<AddCompanyWizard>(5);
            // The wizard raises this callback when it finishes, and the callback only records
            // analytics.
            builder.AddComponentParameter(6, "WizardCompleted", EventCallback.Factory.Create<CompanyAddedResult>(this, TrackOnboardingPathway));
            builder.AddComponentParameter(7, "CompanyId", CompanyId);
            builder.AddComponentParameter(8, "PreCompanyId", PreCompanyId);
            builder.AddComponentParameter(9, "ContinueSetup", ContinueSetup);
            // With no claimAll in the query string, the wizard is told to claim all.
            builder.AddComponentParameter(10, "ClaimAll", ClaimAll ?? true);
            builder.CloseComponent();

            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            // This is set during initialisation, before the first render, so the layout's
            // registration state already shows this step when the page appears.
            RegistrationState.CompletedStep = AccountSetupCompletedStep.CompanyEmailConfirmed;

            base.OnInitializedAsync();
        }

        private async Task TrackOnboardingPathway(CompanyAddedResult result)
        {
            // A new wrapper is built on each completion, and Init is awaited before SendIdentify
            // uses it.
            var analytics = new SegmentAnalyticsWrapper(Js, Settings.SegmentWriteKey);
            await analytics.Init();

            var user = await UserService.GetLoggedInUserAsync(false);

            // For example, the FindCompany state with an Agent company type gives
            // WebRegistrationAgentFindCompany, and any other company type gives
            // WebRegistrationFindCompany. A state not listed throws ArgumentOutOfRangeException
            // out of the callback, and nothing is sent.
            var onboardingPathway = result.CompanyWizardCompletedState switch
            {
                AddCompanyWizard.CompanyWizardCompletedState.FindCompany => result.CompanyType ==
                                                                            SelectedCompanyType.Agent
                    ? OnboardingPathwayType.WebRegistrationAgentFindCompany
                    : OnboardingPathwayType.WebRegistrationFindCompany,
                AddCompanyWizard.CompanyWizardCompletedState.NonHeadOfficeClaim => OnboardingPathwayType
                    .WebRegistrationBranchClaim,
                AddCompanyWizard.CompanyWizardCompletedState.ManualCreation =>
                    OnboardingPathwayType.WebRegistrationManualCreation,
                _ => throw new ArgumentOutOfRangeException()
            };

            var properties = new Dictionary<string, string>
            {
                { "onboarding_pathway", onboardingPathway.ToString() }
            };

            // The null-forgiving operator assumes the logged-in user has an email, which is used
            // as the identity key.
            await analytics.SendIdentify(user.Email!, properties);
        }
    }
}
