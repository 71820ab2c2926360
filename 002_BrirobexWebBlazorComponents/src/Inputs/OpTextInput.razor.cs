/*
 * A single text field that, when placed inside a cascading IOpForm, registers itself there during
 * initialization so the form can later call Validate and GetElementId on it. Each keystroke goes
 * through OnInput, which stores the new text, recomputes the error text and only then raises
 * ValueChanged.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Inputs
{
    public partial class OpTextInput : ComponentBase, IOpFormField
    {
        private string _errorText;

        [Parameter]
        public string Value { get; set; }

        [Parameter]
        public EventCallback<string> ValueChanged { get; set; }

        [Parameter]
        public string Label { get; set; }

        [Parameter]
        public string Placeholder { get; set; }

        [Parameter]
        public string Hint { get; set; }

        [Parameter]
        public bool Required { get; set; }

        [Parameter]
        public bool Disabled { get; set; }

        [Parameter]
        public bool Curved { get; set; }

        [Parameter]
        public string Class { get; set; }

        [CascadingParameter]
        public IOpForm Form { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // Without a cascading form the field is not registered, but it still validates itself
            // on each input.
            Form?.Add(this);
        }

        public Task<bool> Validate()
        {
            _errorText = GetValidationErrors();

            // Valid exactly when no error text was produced; for example, Required with Value ""
            // yields Resource.Required and the result is false.
            return Task.FromResult(_errorText.IsNullOrWhitespace());
        }

        private string GetValidationErrors()
        {
            if (Required && Value.IsNullOrEmpty())
                return Resource.Required;

            return null;
        }

        private async Task OnInput(ChangeEventArgs args)
        {
            Value = args.Value?.ToString();

            await Validate();

            await ValueChanged.InvokeAsync(Value);
        }

        public string GetElementId()
        {
            return Id;
        }

        [Parameter]
        public string Id { get; set; } = Guid.NewGuid().ToString();

        [Parameter]
        public int MaxLength { get; set; } = 524288;

        [Parameter]
        public int Lines { get; set; } = 1;
    }
}
