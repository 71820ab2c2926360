/*
 * Renders a tab for editing a property's warning header, rules and attached files. On load it
 * fetches these from the rules service and builds two lists of each kind: working copies that the
 * UI edits and originals kept for Cancel. Each edit marks the form as changed and requests a
 * re-render. Saving validates the working lists, sends them as a DTO and then reloads everything
 * from the service. A separate dialog path copies the current rules to other properties chosen by
 * the user.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using Brirobex.WebBlazor.Components.Models.Properties.Rules;
using Brirobex.WebBlazor.Components.PropertyRules;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Client.Pages.Properties
{
    public partial class PropertyRulesTab : ComponentBase
    {
        [Inject] private ISnackbar Snackbar { get; set; } = null!;
        [Inject] private IJSRuntime Js { get; set; } = null!;
        [Inject] private IPropertyRuleService PropertyRuleService { get; set; } = null!;

        /// <summary>
        /// Supplied by an ancestor component; every service call in this tab is keyed by this id.
        /// </summary>
        [CascadingParameter] public long PropertyId { get; set; }
        [Parameter] public bool IsPublicProperty { get; set; }
        [Parameter] public bool IsUnlocked { get; set; }

        private List<PropertyTextDto> _propertiesForCopy = new();

        /// <summary>
        /// The working lists and the originals are filled by separate Copy passes, so Cancel can
        /// rebuild the working lists from the originals at any time.
        /// </summary>
        private List<IEditablePropertyRuleModel> _propertyRules = new();
        private List<IEditablePropertyRuleModel> _originalRules = new();
        private List<IEditableFileUploadModel> _files = new();
        private List<IEditableFileUploadModel> _originalFiles = new();

        private long _id;
        private bool _isSaving = false;
        /// <summary>
        /// True when exactly two files are present; AddFile returns early while it is set.
        /// </summary>
        private bool _isAtMaxFiles = false;
        private bool _formHasChanged = false;
        private bool _rulesLoaded = false;
        private bool _previewDialogVisible = false;
        private bool _copyDialogVisible = false;
        private bool _propertiesForCopyLoaded = false;

        private string _warningHeader = null!;
        private string _originalHeader = null!;
        /// <summary>
        /// The setter calls FormChanged only when the value actually differs. Initial loading
        /// writes the backing field directly so that loading does not mark the form as changed.
        /// </summary>
        private string WarningHeader
        {
            get => _warningHeader;
            set
            {
                if (value != _warningHeader)
                {
                    _warningHeader = value;
                    FormChanged();
                }
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // Cleared first because SaveRules calls this method again to reload after a save.
            _rulesLoaded = false;
            var rulesModel = await PropertyRuleService.GetPropertyRulesForProperty(PropertyId);
            rulesModel.FarmId = PropertyId;
            _id = rulesModel.Id;
            _warningHeader = rulesModel.WarningHeader;
            _originalHeader = _warningHeader;
            _propertyRules = CopyRulesList(rulesModel.Rules) ?? new List<IEditablePropertyRuleModel>();
            _originalRules = CopyRulesList(rulesModel.Rules) ?? new List<IEditablePropertyRuleModel>();
            _files = CopyFileList(rulesModel.Files) ?? new List<IEditableFileUploadModel>();
            _originalFiles = CopyFileList(rulesModel.Files) ?? new List<IEditableFileUploadModel>();
            // With two loaded files the flag starts true and adding is blocked; with one file it
            // starts false.
            _isAtMaxFiles = _files.Count == 2;
            _rulesLoaded = true;
            // Loaded after _rulesLoaded is set, so the rules can show before the list of copy
            // targets arrives.
            _propertiesForCopy = await PropertyRuleService.GetPropertiesForCopy(PropertyId);
            _propertiesForCopyLoaded = true;
        }

        private void Cancel()
        {
            _propertyRules = CopyRulesList(_originalRules);
            _files = CopyFileList(_originalFiles);
            _isAtMaxFiles = _files.Count == 2;
            // If the header differs from the original, this setter calls FormChanged and sets
            // _formHasChanged to true, which is why the flag is cleared on the next line.
            WarningHeader = _originalHeader;
            _formHasChanged = false;
            InvokeAsync(StateHasChanged);
        }

        private void FormChanged()
        {
            _formHasChanged = true;
            InvokeAsync(StateHasChanged);
        }

        private void OnConfirmCopyToProperties(IEnumerable<PropertyTextDto> selectedProperties)
        {
            PropertyRuleService.DuplicateRulesToOtherProperties(PropertyId, selectedProperties.Select(p => p.Id));
        }

        /// <summary>
        /// Returns the service's Task&lt;bool&gt; unawaited so the caller can await the result of
        /// the duplication.
        /// </summary>
        private Func<IEnumerable<PropertyTextDto>, Task<bool>> CopyFunc => (selectedProperties) =>
        {
            var propertyIds = selectedProperties.Select(p => p.Id);
            return PropertyRuleService.DuplicateRulesToOtherProperties(PropertyId, propertyIds);
        };

        /// <summary>
        /// The validator returns null for a valid header; SaveRules treats any non-null result as
        /// an error.
        /// </summary>
        public Func<string, string?> GetWarningHeaderErrors => CommonValidators.OptionalStringWithMaxLengthValidator(IEditablePropertyRulesModel.MaxWarningHeaderLength);

        private async Task SaveRules()
        {
            var rulesDto = await new PropertyRulesModel
                {
                    FarmId = PropertyId,
                    Id = _id,
                    WarningHeader = WarningHeader,
                    Rules = _propertyRules,
                    Files = _files
                }
                .ToDto();

            // Any invalid rule, invalid file or header error shows a snackbar and returns before
            // anything is sent, leaving _isSaving false.
            if (_propertyRules.Any(r => !r.IsValid) ||
                _files.Any(f => !f.IsValid) ||
                this.GetWarningHeaderErrors(WarningHeader) != null)
            {
                Snackbar.Add(Resource.FormInvalid, Severity.Error);
                return;
            }

            _isSaving = true;
            var saveResult = await PropertyRuleService.SavePropertyRulesForProperty(PropertyId, rulesDto);

            if (saveResult)
            {
                _formHasChanged = false;
                Snackbar.Add(Resource.Saved, Severity.Success);

                foreach (var file in _files)
                {
                    file.FileObject = null;
                }

                // Takes a snapshot of the saved state, then the reload below replaces both the
                // working lists and the originals with what the service now returns.
                _originalRules = CopyRulesList(_propertyRules) ?? new List<IEditablePropertyRuleModel>();
                _originalFiles = CopyFileList(_files) ?? new List<IEditableFileUploadModel>();
                _originalHeader = WarningHeader;
                await OnInitializedAsync();
            }
            // Reached whether or not the save succeeded, so the saving state ends in both cases.
            _isSaving = false;
        }

        private void DeleteRule(IEditablePropertyRuleModel rule)
        {
            _propertyRules.Remove(rule);
            FormChanged();
        }

        private void AddRule()
        {
            _propertyRules.Add(new PropertyRuleModel());
            FormChanged();
        }

        private List<IEditablePropertyRuleModel> CopyRulesList(List<IEditablePropertyRuleModel> original)
        {
            return original.Select(q => q.Copy())
                .ToList();
        }

        private void AddFile()
        {
            if (_isAtMaxFiles)
            {
                return;
            }
            _files.Add(new FileUploadModel());
            // For example, with one file an add makes the count 2 and sets the flag, so the next
            // call returns early.
            _isAtMaxFiles = _files.Count == 2;
            FormChanged();
        }

        private void DeleteFile(IEditableFileUploadModel file)
        {
            _files.Remove(file);
            // Removing a file drops the count below two and allows adding again.
            _isAtMaxFiles = _files.Count == 2;
            FormChanged();
        }

        private List<IEditableFileUploadModel> CopyFileList(List<IEditableFileUploadModel> original)
        {
            return original.Select(q => q.Copy())
                .ToList();
        }
    }
}
