/*
 * Registers itself with the ViewTabs instance cascaded from above when it initializes, and removes
 * itself on dispose. It renders its ChildContent only while that parent's ActiveTab is this exact
 * instance. Name, Route, badge and Disabled are only read by other code.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Layouts;

public class ViewTab : ComponentBase, IDisposable
{
    [CascadingParameter]
    public ViewTabs Parent { get; set; }

    [Parameter]
    public string Name { get; set; }

    [Parameter]
    public string Route { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public bool IsInitialTab { get; set; }

    [Parameter]
    public bool IsBadgeVisible { get; set; }

    [Parameter]
    public int? BadgeContent { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    protected override void OnInitialized()
    {
        // Requires an enclosing ViewTabs cascade, because Parent is dereferenced without a null
        // check.
        this.Parent.AddTab(this);
    }

    public void Dispose()
    {
        Parent?.RemoveTab(this);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Compares references, so only the registered instance itself counts as active.
        if (Parent.ActiveTab == this)
        {
            builder.AddContent(0, ChildContent);
        }
    }
}
