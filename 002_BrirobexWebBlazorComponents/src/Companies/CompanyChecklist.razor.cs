/*
 * Shows a list of selectable companies: three skeleton bars while Loading is true, otherwise one
 * CompanyChecklistItem per company, or a localized no-companies text when the list is empty.
 * Selection is held in each SelectableCompany's IsSelected flag. Every item calls back into
 * SelectionChanged, which rebuilds SelectedCompanies from those flags and passes the result to the
 * parent through SelectedCompaniesChanged.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Models.Companies;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Companies;

public class CompanyChecklist : ComponentBase
{
    [Parameter]
    public List<SelectableCompany> Companies { get; set; } = [];

    [Parameter]
    public List<SelectableCompany> SelectedCompanies { get; set; } = [];

    [Parameter]
    public EventCallback<List<SelectableCompany>> SelectedCompaniesChanged { get; set; }

    [Parameter]
    public string? Style { get; set; }

    [Parameter]
    public bool Loading { get; set; }

    [Parameter]
    public EventCallback<bool> LoadingChanged { get; set; }

    /// <summary>
    /// Rebuilds the selection from scratch rather than adding or removing one entry, so it always
    /// matches the flags and keeps the order of Companies. For example, with three companies where
    /// the first and third are flagged, the parent gets a two-item list in that order. An empty
    /// Companies gives an empty list.
    /// </summary>
    private void SelectionChanged()
    {
        SelectedCompanies = Companies.Where(c => c.IsSelected)
            .ToList();

        SelectedCompaniesChanged.InvokeAsync(SelectedCompanies);
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", Style);
        if (Loading)
        {
            builder.OpenComponent<MudStack>(2);
            builder.AddComponentParameter(3, "Spacing", 10);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)((builder2) => {
                // A fixed three rows stand in for the content, however many companies later
                // arrive.
                for (var i = 0; i < 3; i++)
                {
                    builder2.OpenComponent<MudSkeleton>(5);
                    builder2.AddComponentParameter(6, "SkeletonType", MudBlazor.SkeletonType.Rectangle);
                    builder2.AddComponentParameter(7, "Width", "300px");
                    builder2.AddComponentParameter(8, "Height", "20px");
                    builder2.AddComponentParameter(9, "Class", "rounded-lg");
                    builder2.CloseComponent();
                }
            }
            ));
            builder.CloseComponent();
        }
        else
        {
            foreach (var company in this.Companies)
            {
                builder.OpenComponent<Brirobex.WebBlazor.Components.Companies.CompanyChecklistItem>(10);
                builder.AddComponentParameter(11, "CompanyModel", company);
                // All items share this one callback, and this component is its receiver, so the
                // component re-renders after each toggle.
                builder.AddComponentParameter(12, "SelectionChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, new System.Action(SelectionChanged)));
                builder.CloseComponent();
            }

            // Checked after the loop, which renders nothing for an empty list, so this message
            // takes its place.
            if (!Companies.Any())
            {
                builder.OpenComponent<Brirobex.WebBlazor.Components.Text.BrirobexText>(13);
                builder.AddComponentParameter(14, "Size", Brirobex.WebShared.Enums.FontSize.Default);
                builder.AddComponentParameter(15, "Weight", FontWeight.Medium);
                builder.AddAttribute(16, "ChildContent", (RenderFragment)((builder2) => {
                    builder2.AddContent(17, Brirobex.WebBlazor.Components.Resources.Resource.CompanyDocsSharingNoCompaniesFound);
                }
                ));
                builder.CloseComponent();
            }
        }
        builder.CloseElement();
    }
}
