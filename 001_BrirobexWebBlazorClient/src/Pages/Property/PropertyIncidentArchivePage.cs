/*
 * Shows the archived incidents of one property, but only to company admins whose active company
 * has incidents enabled. On each parameter set, the logged-in user is checked: non-admins get an
 * error toast and are sent home, and companies without incidents get a paywall. Otherwise the
 * archive list is fetched and passed to an incident table, which is marked as archive mode at
 * property level.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Incidents;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Resources;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Constants;
using Portable.Dtos.Incidents;

namespace Brirobex.WebBlazor.Client.Pages.Property
{
    [Route("/properties/{PropertyId:long}/incidents/archive")]
    public partial class PropertyIncidentArchivePage : ComponentBase
    {
        [Inject]
        private ISnackbar Snackbar { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        [Inject]
        private IUserService UserService { get; set; }
        [Inject]
        private IIncidentService IncidentService { get; set; }

        [Parameter]
        public long PropertyId { get; set; }

        /// <summary>
        /// Starts false and is set true at the start of each parameter pass; only a successful
        /// fetch clears it. The table receives it as its Loading parameter.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// Starts empty, so the table has a list to bind before the first fetch completes; it is
        /// replaced with the fetched list.
        /// </summary>
        private List<IncidentListDto> _incidents = new();

        /// <summary>
        /// Once set it is never cleared, so the popup keeps rendering even if PropertyId later
        /// changes.
        /// </summary>
        private bool _showPaywall;

        /// <summary>
        /// Runs on first load and again whenever the route's PropertyId changes, so the user checks
        /// are repeated for each property visited.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            _loading = true;

            // forceRefresh false lets the service answer from whatever user it already holds, so
            // re-entering the page need not refetch the user.
            var user = await UserService.GetLoggedInUserAsync(forceRefresh: false);
            // The admin check comes before the feature check, so a non-admin is redirected even
            // when the company has incidents enabled.
            if (!user.IsCompanyAdmin)
            {
                Snackbar.Add(Resource.NotAuthorisedToAccessResource, Severity.Error);
                NavigationManager.NavigateToHome();
                return;
            }

            if (!user.ActiveCompanyHasCompanyIncidentsEnabled)
            {
                // The return skips the fetch, so the table stays empty and keeps its loading state
                // beneath the popup.
                _showPaywall = true;
                _loading = true;
                return;
            }

            _incidents = await IncidentService.GetPropertyIncidentsArchive(PropertyId);

            _loading = false;
        }
    }

    public partial class PropertyIncidentArchivePage
    {
        /// <summary>
        /// The numbers passed to the builder are fixed sequence positions that Blazor uses to match
        /// frames between renders; they must stay constant per call site.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The popup is added alongside the table rather than in place of it, so the table
            // markup below is still rendered.
            if (_showPaywall)
            {
                __builder.OpenComponent<global::Brirobex.WebBlazor.Components.Dialogs.PaywallPopup>(0);
                __builder.AddComponentParameter(1, "Header", (object)(Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
                    Resource.UpgradeToTeamsEssentialsToUnlockCompanyIncidents
                )));
                __builder.AddComponentParameter(2, "BodyText", (object)(Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
                    Resource.ManageIncidentsReportedByYourTeamNoMatterWhereTheyAre
                )));
                __builder.AddComponentParameter(3, "ButtonText", (object)(Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
                    Resource.BookADemo
                )));
                __builder.AddComponentParameter(4, "Href", (object)(Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
                    MarketingWebsiteUrls.Demo
                )));
                __builder.CloseComponent();
            }

            __builder.OpenElement(5, "div");
            __builder.AddAttribute(6, "class", "pa-4 pa-lg-8");
            __builder.OpenComponent<global::Brirobex.WebBlazor.Components.Incidents.IncidentTableView>(7);
            __builder.AddComponentParameter(8, "Incidents", (object)(Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<Portable.Dtos.Incidents.IncidentListDto>>(
                _incidents
            )));
            __builder.AddComponentParameter(9, "PropertyId", (object)(Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int64>(
                PropertyId
            )));
            __builder.AddComponentParameter(10, "Loading", (object)(Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
                _loading
            )));
            // Edit clicks from the table carry only the incident id; the property id comes from
            // this page to build the edit route.
            __builder.AddComponentParameter(11, "OnEditIncidentClicked", (object)(Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Int64>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Int64>(this,
                incidentId => NavigationManager.NavigateTo(PageUrls.Properties.IncidentsEdit(PropertyId, incidentId), false, false)
            ))));
            // ListUrl points at the live incident list of the same property, letting the table
            // link away from the archive.
            __builder.AddComponentParameter(12, "ListUrl", (object)(Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
                PageUrls.Properties.Incidents(PropertyId)
            )));
            __builder.AddComponentParameter(13, "ReportLevel", (object)(Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<BriroBex.Portable.Common.Enums.ReportLevel>(
                ReportLevel.Property
            )));
            __builder.AddComponentParameter(14, "Archive", (object)(Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
                true
            )));
            __builder.CloseComponent();
            __builder.CloseElement();
        }
    }
}
