/*
 * Renders the details section of a risk form: an optional template picker for new risks, a
 * required category select, title and description inputs, and image and file upload groups. The
 * parent owns the RiskModel passed in as Risk. Every edit handler writes straight into that object
 * and then raises RiskChanged with the same instance, so the parent gets the edited object itself
 * rather than a new one. The only local state is the selected category, which OnParametersSetAsync
 * re-derives from Risk.RiskType whenever parameters are set. Applying a template overwrites
 * several Risk fields at once, and the bound inputs show the new values on the next render.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Images;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Inputs.Uploads;
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using Brirobex.WebBlazor.Components.Models.Properties.Risks;
using Brirobex.WebBlazor.Components.Resources;
using BriroBex.Portable.Common;
using BriroBex.Portable.Common.DataEnums.Risks;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Enums;
using MudBlazor;
using MudBlazor.Extensions;
using BriroBex.Portable.Common.Constants;

namespace Brirobex.WebBlazor.Components.Risks
{
    public class FormSectionRiskDetails : ComponentBase
    {
        /// <summary>
        /// Value bound to the category select. Null shows the placeholder. It is kept apart from
        /// Risk.RiskType because RiskType.None on the model is shown here as null, and a cleared
        /// select is never written back to the model.
        /// </summary>
        private RiskType? _selectedRiskType = null;

        /// <summary>
        /// The integer arguments are Blazor render-tree sequence numbers used to diff frames. Each
        /// must stay unique and fixed for its position in this tree, so a new frame needs a new
        /// number rather than a reused one.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<FormSection>(0);
            __builder.AddComponentParameter(1, "Title", (string)(Resource.Details));
            __builder.AddComponentParameter(2, "Subtitle", (string)(Resource.RecordTheDetailsOfTheRisk));
            __builder.AddAttribute(3, "ChildContent", (RenderFragment)((__builder2) =>
            {
                // The template picker appears only for a new risk and only once Loading is false.
                // Choosing a template replaces values the user may already have typed.
                if (!Loading && Risk.IsNewRisk)
                {
                    __builder2.OpenComponent<RiskTemplateSelect>(4);
                    __builder2.AddComponentParameter(5, "OnTemplateSelected", (object)(EventCallback.Factory.Create<Portable.Dtos.Risk.RiskTemplates.RiskTemplateDto>((object)this, (Func<Portable.Dtos.Risk.RiskTemplates.RiskTemplateDto, System.Threading.Tasks.Task>)(OnTemplateSelected))));
                    __builder2.CloseComponent();
                }

                __builder2.OpenComponent<BrirobexSelect<RiskType?>>(6);
                __builder2.AddComponentParameter(7, "SelectedItem", (object)(_selectedRiskType));
                __builder2.AddComponentParameter(8, "SelectedItemChanged", (object)(EventCallback.Factory.Create<RiskType?>((object)this, (Func<RiskType?, System.Threading.Tasks.Task>)(OnRiskTypeChanged))));
                __builder2.AddComponentParameter(9, "Label", (string)(Resource.Category));
                __builder2.AddComponentParameter(10, "Placeholder", (string)(Resource.SelectCategory));
                // The null-conditional call gives a null label for a null item instead of
                // throwing.
                __builder2.AddComponentParameter(11, "ToStringFunc", (Func<RiskType?, string>)((RiskType? type) => type?.GetLocalizedDescription()));
                __builder2.AddComponentParameter(12, "Required", (bool)(true));
                __builder2.AddComponentParameter(13, "Items", (object)(RiskTypes));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(14, "\r\n    ");
                __builder2.OpenComponent<BrirobexInput<string>>(15);
                __builder2.AddComponentParameter(16, "Value", (object)(Risk.Title));
                __builder2.AddComponentParameter(17, "ValueChanged", (object)(EventCallback.Factory.Create<string>((object)this, (Func<string, System.Threading.Tasks.Task>)(OnRiskTitleChanged))));
                __builder2.AddComponentParameter(18, "Label", (string)(Resource.Title));
                __builder2.AddComponentParameter(19, "Placeholder", (string)(Resource.AddTitle));
                __builder2.AddComponentParameter(20, "Required", (bool)(true));
                __builder2.AddComponentParameter(21, "Immediate", (bool)(true));
                // Titles are capped at 75 characters. The description below is capped at 280
                // characters and shown over 5 lines.
                __builder2.AddComponentParameter(22, "MaxLength", (int)(75));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(23, "\r\n    ");
                __builder2.OpenComponent<BrirobexInput<string>>(24);
                __builder2.AddComponentParameter(25, "Value", (object)(Risk.Description));
                __builder2.AddComponentParameter(26, "ValueChanged", (object)(EventCallback.Factory.Create<string>((object)this, (Func<string, System.Threading.Tasks.Task>)(OnRiskDescriptionChanged))));
                __builder2.AddComponentParameter(27, "Label", (string)(Resource.Details));
                __builder2.AddComponentParameter(28, "Placeholder", (string)(Resource.WriteHere));
                __builder2.AddComponentParameter(29, "MaxLength", (int)(280));
                __builder2.AddComponentParameter(30, "Lines", (int)(5));
                __builder2.AddComponentParameter(31, "Immediate", (bool)(true));
                __builder2.AddComponentParameter(32, "Hint", (string)(Resource.RiskDetailsHintSentence));
                __builder2.AddComponentParameter(33, "Required", (bool)(true));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(34, "\r\n\r\n    ");
                __builder2.OpenComponent<OpInputGroup>(35);
                __builder2.AddComponentParameter(36, "Label", (string)(Resource.SupportingImagesOptional));
                __builder2.AddAttribute(37, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<ImageGallery>(38);
                    __builder3.AddComponentParameter(39, "Images", (IList<Portable.Dtos.Images.ImageDto>)(Risk.Images));
                    // ImagesChanged carries no value. The handler reads nothing from it and just
                    // re-raises RiskChanged with the current Risk, whose Images list was handed to
                    // the gallery by reference.
                    __builder3.AddComponentParameter(40, "ImagesChanged", (EventCallback)(EventCallback.Factory.Create((object)this, (Func<System.Threading.Tasks.Task>)(OnRiskImagesChanged))));
                    __builder3.AddComponentParameter(41, "Header", (string)(Resource.Images));
                    __builder3.AddComponentParameter(42, "PopupHeader", (string)(Resource.Images));
                    __builder3.AddComponentParameter(43, "MaxImages", (int)(5));
                    __builder3.AddComponentParameter(44, "MaxImageSize", (int)(2048));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(45, "\r\n    ");
                __builder2.OpenComponent<OpInputGroup>(46);
                __builder2.AddComponentParameter(47, "Label", (string)(Resource.SupportingFilesOptional));
                __builder2.AddAttribute(48, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<OpFileInput>(49);
                    __builder3.AddComponentParameter(50, "Files", (ICollection<FileModel>)(Risk.Files));
                    // The new collection delivered by FilesChanged is not read. The factory
                    // overload taking Func<Task> drops the argument, and the handler just forwards
                    // the current Risk.
                    __builder3.AddComponentParameter(51, "FilesChanged", (EventCallback<ICollection<FileModel>>)(EventCallback.Factory.Create<ICollection<FileModel>>((object)this, (Func<System.Threading.Tasks.Task>)(OnRiskFilesChanged))));
                    __builder3.AddComponentParameter(52, "AcceptedTypeGroups", (IEnumerable<FileTypeGroup>)(RiskConstants.AllowedFileTypeGroups));
                    __builder3.AddComponentParameter(53, "MaxFiles", (int?)(5));
                    // 20971520 is 20 × 1024 × 1024.
                    __builder3.AddComponentParameter(54, "MaxSize", (long)(20971520L));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }

        /// <summary>
        /// Must be non-null before the first render, because BuildRenderTree and
        /// OnParametersSetAsync dereference it without a check.
        /// </summary>
        [Parameter]
        public RiskModel Risk { get; set; }

        [Parameter]
        public EventCallback<RiskModel> RiskChanged { get; set; }

        [Parameter]
        public bool Loading { get; set; }

        /// <summary>
        /// Rebuilt on every access, so each render enumerates and sorts the enum again. Values are
        /// cast to nullable to match the select's item type, and they are ordered by localized
        /// description, so the order can differ between cultures.
        /// </summary>
        private List<RiskType?> RiskTypes => Enum.GetValues<RiskType>().Cast<RiskType?>().OrderByDirection(MudBlazor.SortDirection.Ascending, type => type.GetLocalizedDescription()).ToList();

        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();

            // Syncs the select only when it disagrees with the model. For example, with
            // Risk.RiskType = None and _selectedRiskType = null, the lifted comparison null !=
            // None is true, so the code reassigns null and the placeholder stays. With
            // Risk.RiskType changed by a template to some other value, the select picks that value
            // up.
            if (_selectedRiskType != Risk.RiskType)
            {
                if (Risk.RiskType == RiskType.None)
                {
                    _selectedRiskType = null;
                }
                else
                {
                    _selectedRiskType = Risk.RiskType;
                }
            }
        }

        private async Task OnTemplateSelected(Portable.Dtos.Risk.RiskTemplates.RiskTemplateDto template)
        {
            Risk.RiskType = template.Type;
            Risk.Title = template.Title;
            Risk.Description = template.Description;
            Risk.Likelihood = template.Likelihood;
            Risk.PotentialHarm = template.PotentialHarm;
            // The mitigation list replaces any existing checkboxes outright rather than merging
            // with them. Each mitigation description becomes the Name of a new CheckboxModel.
            Risk.ManagementActions.Checkboxes = template.Mitigations.Select(m => new Models.Checklists.CheckboxModel()
            {
                Name = m.Description
            }).ToList();
            // All the template fields are written before this single notification, so the parent
            // sees one consistent update.
            await RiskChanged.InvokeAsync(Risk);
        }

        private async Task OnRiskTypeChanged(RiskType? riskType)
        {
            // Clearing the select leaves Risk.RiskType at its previous value. _selectedRiskType is
            // not assigned here either; it realigns with the model in OnParametersSetAsync the
            // next time parameters are set.
            if (riskType == null)
                return;
            Risk.RiskType = riskType.Value;
            await RiskChanged.InvokeAsync(Risk);
        }

        private async Task OnRiskTitleChanged(string title)
        {
            Risk.Title = title;
            await RiskChanged.InvokeAsync(Risk);
        }

        private async Task OnRiskDescriptionChanged(string description)
        {
            Risk.Description = description;
            await RiskChanged.InvokeAsync(Risk);
        }

        private async Task OnRiskImagesChanged()
        {
            await RiskChanged.InvokeAsync(Risk);
            // StateHasChanged is routed through InvokeAsync so that the re-render runs on the
            // renderer's synchronization context whatever thread raised the upload callback.
            await InvokeAsync(StateHasChanged);
        }

        private async Task OnRiskFilesChanged()
        {
            await RiskChanged.InvokeAsync(Risk);
            await InvokeAsync(StateHasChanged);
        }
    }
}
