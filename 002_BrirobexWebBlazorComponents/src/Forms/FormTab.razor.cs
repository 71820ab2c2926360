/*
 * A tab registers itself and its Title with the cascading TabbedForm parent when initialized and
 * unregisters when disposed. It is active when the parent's ActiveTab is this same instance.
 */
using Microsoft.AspNetCore.Components;
using System;

namespace Brirobex.WebBlazor.Components.Forms
{
    public partial class FormTab : ComponentBase, IDisposable
    {
        [CascadingParameter]
        public TabbedForm Parent { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public string Title { get; set; }

        public OpForm FormRef;
        
        private bool IsActive => Parent.ActiveTab == this;

        protected override void OnInitialized()
        {
            Parent.AddTab(this, Title);
        }
        
        public void Dispose()
        {
            Parent?.RemoveTab(this);
        }
    }
}
