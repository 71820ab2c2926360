using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Models.Jobs;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos;
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq.Expressions;

namespace Brirobex.WebBlazor.Components.Jobs
{
    /// <summary>
    /// A list item that handles whether a job is selected.
    /// </summary>
    public class JobCheckListItem : ComponentBase
    {
        /// <summary>
        /// The job that this component wraps.
        /// </summary>
        [Parameter] public SelectableJob SelectableJob { get; set; }

        /// <summary>
        /// Gets and sets the value of if the job has been selected by the end-user.
        /// Defaults to the value of <see cref="SelectableJob.Selected"/>.
        /// </summary>
        private bool JobIsSelected
        {
            // The selection state lives on the shared SelectableJob and is not copied here, so
            // whoever owns that object sees the change as well.
            get { return SelectableJob.Selected; }
            set
            {
                // Setting the same value again does nothing, which keeps CheckChanged from firing
                // twice for one toggle.
                if (value == SelectableJob.Selected)
                    return;
                SelectableJob.Selected = value;
                // CheckChanged is invoked with the new value; neither this call nor the
                // re-render is awaited.
                CheckChanged.InvokeAsync(value)
                    .FireForgetSafely();
                InvokeAsync(StateHasChanged)
                    .FireForgetSafely();
            }
        }
        /// <summary>
        /// The event callback when the job's check mark is updated.
        /// </summary>
        [Parameter] public EventCallback<bool> CheckChanged { get; set; }

        /// <summary>
        /// The colour of background of the check box.
        /// </summary>
        /// <remarks>
        /// The colour will be based on the <see cref="JobIsSelected"/> value.
        /// </remarks>
        private string Background => 
            JobIsSelected ?
                "background-color: var(--web-emerald-50);" :
                string.Empty;

        /// <summary>
        /// Renders the optional alphabetical section header and the job's check box.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "job-container");

            // The section letter appears only on the job marked first for its letter, so there is
            // one header per letter group.
            if (SelectableJob.IsFirstAlphabetical)
            {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "section-header");
                // The id is the upper-cased first letter, for example "W" for "welding", and
                // serves as the section's anchor. The job name must be non-empty, or indexing [0]
                // throws.
                builder.AddAttribute(4, "id", (object)SelectableJob.Job.Name.ToUpper()[0]);

                RenderFragment letterContent = content =>
                    content.AddContent(0, SelectableJob.Job.Name.ToUpper()[0]);

                builder.OpenComponent<BrirobexText>(5);
                builder.AddComponentParameter(6, "Class", "align-self-center");
                builder.AddComponentParameter(7, "Style", "margin-left: 6px;");
                builder.AddComponentParameter(8, "Color", (FontColor?)FontColor.Secondary);
                builder.AddAttribute(9, "ChildContent", letterContent);
                builder.CloseComponent();

                builder.CloseElement();
            }

            // A new callback is created on each render; it goes through the setter so the no-op
            // check and notifications run.
            var checkedChanged = EventCallback.Factory.Create<bool>(this, (bool value) => JobIsSelected = value);

            builder.OpenComponent<BrirobexCheckbox>(10);
            builder.AddComponentParameter(11, "T", "bool");
            builder.AddComponentParameter(12, "Class", "mr-2 pa-1");
            // Background already ends in a semicolon, so a selected job gets a doubled ";;"; an
            // unselected job gets a lone ";" after the radius.
            builder.AddComponentParameter(13, "Style", "border-radius: 5px;" + Background + ";");
            builder.AddComponentParameter(14, "Checked", JobIsSelected);
            builder.AddComponentParameter(15, "CheckedChanged", checkedChanged);
            builder.AddAttribute(16, "ChildContent", (RenderFragment)RenderLabel);
            builder.CloseComponent();

            builder.CloseElement();
        }

        /// <summary>
        /// Renders the check box label holding the job's name.
        /// </summary>
        private void RenderLabel(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BrirobexText>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderLabelText);
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the job's name and, for high risk jobs, a warning icon with a tooltip.
        /// </summary>
        private void RenderLabelText(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "span");
            builder.AddContent(1, SelectableJob.Job.Name);
            // A non-breaking space keeps the warning icon on the same line as the name and
            // separates the two.
            builder.AddContent(2, "\u00A0");
            builder.CloseElement();

            // Jobs that are not high risk stop after the name, with no tooltip or icon.
            if (!SelectableJob.Job.IsHighRisk)
                return;

            RenderFragment warningIcon = icon =>
            {
                icon.OpenComponent<MudIcon>(0);
                icon.AddComponentParameter(1, "Style", "font-size: 1.2em;vertical-align: middle;");
                icon.AddComponentParameter(2, "Icon", "icon-alert-triangle");
                icon.AddComponentParameter(3, "Color", Color.Error);
                icon.AddComponentParameter(4, "Size", Size.Small);
                icon.CloseComponent();
            };

            builder.OpenElement(3, "span");
            builder.OpenComponent<MudTooltip>(4);
            builder.AddComponentParameter(5, "Text", Resource.HighRiskJobTooltip);
            // The tooltip opens to the left of the icon, away from the right edge where the icon
            // sits at the end of the label.
            builder.AddComponentParameter(6, "Placement", Placement.Left);
            builder.AddAttribute(7, "ChildContent", warningIcon);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
