/*
 * Loads an existing risk by RiskId and shows it in RiskForm for editing. OnInitializedAsync first
 * checks that the logged-in user is in the route company and holds an allowed role. It then
 * fetches the risk, and on either failure it shows a warning and navigates away without rendering
 * the form. Cancel and save both call GoBack, which follows the returnUrl query value only when it
 * resolves inside the app's base URI and otherwise goes to the company risks list.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Models.Properties.Risks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Risks;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Shared;
using System;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Client.Pages.Risks
{
    [Route("/companies/{CompanyId:long}/risk/{RiskId:long}")]
    public class EditRiskPage : ComponentBase
    {
        /// <summary>
        /// _loading is set to false in the same synchronous step that follows assigning the model,
        /// so whenever the form renders it receives Loading as false.
        /// </summary>
        private bool _loading = true;
        private RiskModel? _currentlyEditingModel;

        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;

        [Inject]
        private IPropertyRiskService PropertyRiskService { get; set; } = default!;

        [Inject]
        private ISnackbar Snackbar { get; set; } = default!;

        [Inject]
        private IUserService UserService { get; set; } = default!;

        [Parameter]
        public long CompanyId { get; set; }

        [Parameter]
        public long RiskId { get; set; }

        /// <summary>
        /// The id of a task just converted into this risk, taken from the convertedTask query value
        /// and handed to the form unchanged.
        /// </summary>
        [Parameter, SupplyParameterFromQuery(Name = "convertedTask")]
        public long? NewlyConvertedTaskId { get; set; }

        [Parameter, SupplyParameterFromQuery(Name = "returnUrl")]
        public string? ReturnUrl { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BrirobexPageTitle>(0);
            builder.AddComponentParameter(1, "Title", Resource.AddRisk);
            builder.CloseComponent();

            // Until a risk has loaded, only the title renders, and the page stays that way after a
            // failed check or lookup while navigation happens.
            if (_currentlyEditingModel != null)
            {
                builder.OpenComponent<RiskForm>(2);
                builder.AddComponentParameter(3, "Risk", _currentlyEditingModel);
                builder.AddComponentParameter(4, "OnCancel", EventCallback.Factory.Create(this, GoBack));
                builder.AddComponentParameter(5, "OnSave", EventCallback.Factory.Create(this, GoBack));
                builder.AddComponentParameter(6, "CompanyId", CompanyId);
                builder.AddComponentParameter(7, "Loading", _loading);
                builder.AddComponentParameter(8, "NewlyConvertedTaskId", NewlyConvertedTaskId);
                builder.CloseComponent();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            _loading = true;

            var user = await UserService.GetLoggedInUserAsync();

            // Access is refused when the route company is not the user's active company, or when
            // the user is none of company admin, property admin in any team or team leader; any
            // one of those roles is enough.
            if (CompanyId != user.ActiveCompanyId
                || (!user.IsCompanyAdmin && !user.IsPropertyAdminInAnyTeamForActiveCompany && !user.IsTeamLeader))
            {
                Snackbar.Add(Resource.NotAuthorisedToAccessResource, Severity.Warning);
                GoBack();

                return;
            }

            var dto = await PropertyRiskService.GetRisk(RiskId);

            // A null result is treated as a missing risk, for example one deleted after the link
            // was made.
            if (dto == null)
            {
                Snackbar.Add(Resource.RiskCouldNotBeLoadedItMayHaveBeenDeleted, Severity.Warning);
                GoBack();

                return;
            }

            _currentlyEditingModel = dto.ToModel();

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
        /// Resolves url against the base URI and accepts it only if the absolute result still
        /// starts with that base, compared case-insensitively. A relative path such as
        /// companies/5/risks resolves under the base and passes. An absolute or protocol-relative
        /// URL for another host resolves outside it and fails, so GoBack falls back to the risks
        /// list.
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
