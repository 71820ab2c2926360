/*
 * Code-behind for a Blazor component that shows one risk of a property and lets the user copy it
 * to other properties or accept it when it is a risk report. Risk supports two-way binding: its
 * setter raises RiskChanged whenever a different value is assigned. On initialization it loads the
 * properties of the logged-in user's active company that a risk can be copied to, then keeps a
 * second list that leaves out the current property. OnParametersSet rebuilds that filtered list
 * whenever PropertyId changes. Copying needs a saved RiskModel, and accepting needs a
 * RiskReportModel.
 */
using Brirobex.WebBlazor.Components.Services.Property;
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Models.Properties.Risks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using MudBlazor;
using Portable.Dtos.Properties;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebShared.Enums;
using BriroBex.Portable.Common.DataEnums.Risks;
using Brirobex.WebBlazor.Components.Models.Checklists;
using BriroBex.Portable.Common.Enums.Tasks;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Shared;
using Portable.Dtos.Risk;

namespace Brirobex.WebBlazor.Components.Risks
{
    public partial class RiskInfo : ComponentBase
    {
        private BaseRiskModel? _risk;

        private List<PropertyTextDto> _propertiesAvailableForCopy = new();
        private List<PropertyTextDto> _propertiesExceptSelf = new();
        /// <summary>
        /// Holds the PropertyId that _propertiesExceptSelf was last filtered for, so the list is
        /// rebuilt only when the parameter really changes.
        /// </summary>
        private long _propertyId;

        private bool _copyDialogVisible = false;
        private bool _dismissDialogVisible = false;

        [Parameter]
        public BaseRiskModel? Risk
        {
            get => _risk;
            set
            {
                // Assigning the same value returns early, so RiskChanged is not raised again for
                // it.
                if (_risk == value)
                {
                    return;
                }

                _risk = value;
                RiskChanged.InvokeAsync(value);
            }
        }

        [Parameter]
        public long PropertyId { get; set; }

        [Parameter]
        public EventCallback<BaseRiskModel> RiskChanged { get; set; }

        [Parameter]
        public EventCallback OnEditRiskClicked { get; set; }

        [Parameter]
        public EventCallback OnBackClicked { get; set; }

        [Parameter]
        public EventCallback<(RiskReportModel riskReport, RiskModel risk)> RiskReportAccepted { get; set; }

        [Parameter]
        public EventCallback RiskReportDismissed { get; set; }

        [Parameter]
        public long? NewlyConvertedTaskId { get; set; }

        [Inject]
        private IErrorService ErrorService { get; set; } = null!;

        [Inject]
        private ISnackbar Snackbar { get; set; } = null!;

        [Inject]
        private IUserService UserService { get; set; } = null!;

        [Inject]
        private IPropertyRiskReportService PropertyRiskReportService { get; set; } = null!;

        [Inject]
        private IPropertyRiskService PropertyRiskService { get; set; } = null!;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            var user = await UserService.GetLoggedInUserAsync();
            // Without an active company, both property lists stay empty.
            if (user.ActiveCompanyId != null)
            {
                var properties = await PropertyRiskService.GetPropertiesForRiskCopy((long)user.ActiveCompanyId);
                _propertiesAvailableForCopy = properties ?? new List<PropertyTextDto>();
                // For example, with loaded properties 4, 7 and 9 and PropertyId 7, this leaves 4
                // and 9.
                _propertiesExceptSelf = _propertiesAvailableForCopy.Where(p => p.Id != PropertyId).ToList();
            }
        }

        protected override void OnParametersSet()
        {
            // _propertyId starts at 0, so the first call always rebuilds the list for the supplied
            // PropertyId.
            if (_propertyId != PropertyId)
            {
                _propertiesExceptSelf = _propertiesAvailableForCopy.Where(p => p.Id != PropertyId).ToList();
                _propertyId = PropertyId;
            }
        }

        private async Task<bool> CopyToOtherProperties(IEnumerable<PropertyTextDto> selectedProperties)
        {
            // Reports and unsaved risks have no id to copy from, so they report failure with
            // false.
            if (Risk is not RiskModel risk || risk.Id is null)
            {
                return false;
            }

            // Only the ids of the chosen properties are sent, together with the source property
            // and risk id.
            return await PropertyRiskService.CopyRiskToProperties(PropertyId, risk.Id.Value, selectedProperties.Select(p => p.Id));
        }

        private async Task AcceptReport()
        {
            if (Risk is not RiskReportModel riskReport)
            {
                return;
            }

            var result = await PropertyRiskReportService.AcceptRiskReport(PropertyId, riskReport.Id);
            // A null result means nothing was accepted, so no message is shown and the parent is
            // not notified.
            if (result is not null)
            {
                Snackbar.Add(Resource.Accepted, Severity.Success);
                // Passes both the original report and the risk model built from the result, so the
                // parent can swap one for the other.
                await RiskReportAccepted.InvokeAsync((riskReport, result.ToModel()));
            }
        }
    }
}
