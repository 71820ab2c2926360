/*
 * Shows RiskForm with a new, empty RiskModel so a risk can be created under the route company. The
 * form renders straight away with Loading true while OnInitializedAsync checks that the logged-in
 * user is in that company and holds an allowed role. If the check fails, the page warns and
 * leaves. Otherwise it clears Loading. Cancel and save both go through GoBack, which follows
 * returnUrl only when it stays inside the app's base URI.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Models.Properties.Risks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Risks;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using System;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Client.Pages.Risks
{
    /// <summary>
    /// Route parameter names bind case-insensitively, so companyId here fills the CompanyId
    /// property.
    /// </summary>
    [Route("/companies/{companyId:long}/risk/new")]
    public class NewRiskPage : ComponentBase
    {
        private bool _loading = true;
        
        /// <summary>
        /// A single instance lasts for the page's lifetime, so every re-render passes RiskForm the
        /// same object rather than a fresh blank one.
        /// </summary>
        private readonly RiskModel _riskModel = new();

        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;

        [Inject]
        private ISnackbar Snackbar { get; set; } = default!;

        [Inject]
        private IUserService UserService { get; set; } = default!;

        [Parameter]
        public long CompanyId { get; set; }

        [Parameter, SupplyParameterFromQuery(Name = "returnUrl")]
        public string? ReturnUrl { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BrirobexPageTitle>(0);
            builder.AddComponentParameter(1, "Title", Resource.AddRisk);
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n\r\n");

            builder.OpenComponent<RiskForm>(3);
            builder.AddComponentParameter(4, "OnCancel", EventCallback.Factory.Create(this, GoBack));
            builder.AddComponentParameter(5, "OnSave", EventCallback.Factory.Create(this, GoBack));
            builder.AddComponentParameter(6, "CompanyId", CompanyId);
            builder.AddComponentParameter(7, "Risk", _riskModel);
            builder.AddComponentParameter(8, "Loading", _loading);
            // Unlike the other values, ReturnUrl is passed to the form as received, without the
            // local-URL check that GoBack applies.
            builder.AddComponentParameter(9, "ReturnUrl", ReturnUrl);
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            _loading = true;

            var user = await UserService.GetLoggedInUserAsync();

            // The user passes only if the route company is their active company and they are a
            // company admin, a property admin in any team, or a team leader.
            if (CompanyId != user.ActiveCompanyId
                || (!user.IsCompanyAdmin && !user.IsPropertyAdminInAnyTeamForActiveCompany && !user.IsTeamLeader))
            {
                Snackbar.Add(Resource.NotAuthorisedToAccessResource, Severity.Warning);
                // On refusal _loading stays true, so the form keeps its loading state until
                // navigation leaves the page.
                GoBack();

                return;
            }

            _loading = false;
        }

        private void GoBack()
        {
            NavigationManager.NavigateTo(
                IsLocalReturnUrl(ReturnUrl)
                    ? ReturnUrl!
                    : PageUrls.Companies.Risks(CompanyId));
        }

        /// <summary>
        /// A relative path resolves under the base URI and passes; a URL for another host or an
        /// empty value fails, and GoBack then uses the company risks list.
        /// </summary>
        private bool IsLocalReturnUrl(string? url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return false;
            }

            var baseUri = NavigationManager.BaseUri;

            return Uri.TryCreate(new Uri(baseUri), url, out var target)
                && target.AbsoluteUri.StartsWith(baseUri, StringComparison.OrdinalIgnoreCase);
        }
    }
}
