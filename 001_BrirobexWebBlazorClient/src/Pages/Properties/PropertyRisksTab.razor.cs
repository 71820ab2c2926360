/*
 * Blazor code-behind for a property's risks tab that, on initialization, asks the injected risk
 * service for the cascaded property's risks in three mitigation states and keeps only their count,
 * which drives the hidden-risk label.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.DataEnums.Risks;
using Brirobex.WebBlazor.Components.Services.Property;

namespace Brirobex.WebBlazor.Client.Pages.Properties

{
    public partial class PropertyRisksTab
    {
        private int _numberHiddenRisks;

        [CascadingParameter]
        public long PropertyId { get; set; }

        [Parameter]
        public bool IsUnlocked { get; set; }

        [Parameter]
        public long? RiskReportId { get; set; }

        [Parameter]
        public long? RiskId { get; set; }

        [Parameter]
        public long? NewlyConvertedTaskId { get; set; }

        /// <summary>
        /// Counts of 0 or 1 use the singular text; a count of 3 fills the plural format with 3.
        /// </summary>
        private string RiskText =>
            _numberHiddenRisks <= 1 ? Brirobex.WebBlazor.Components.Resources.Resource.HiddenRisk : string.Format(Brirobex.WebBlazor.Components.Resources.Resource.HiddenRisksMultipleFormat, _numberHiddenRisks);

        [Inject]
        private IPropertyRiskService RiskService { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // This runs once per component instance, so a later PropertyId change does not refresh
            // the count.
            _numberHiddenRisks = (await RiskService.GetRisks(PropertyId, 0, null, new RiskMitigationState[] { RiskMitigationState.Identified, RiskMitigationState.FollowUp, default(RiskMitigationState) })).RiskCount;
        }
    }
}
