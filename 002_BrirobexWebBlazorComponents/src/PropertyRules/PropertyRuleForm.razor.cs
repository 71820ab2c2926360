/*
 * Binds a rule's text and hyperlink to the IEditablePropertyRuleModel passed in, writing edits
 * straight into it. Each setter raises FormChanged only when the value differs, and the delete
 * button hands the same model back through OnDelete.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using Brirobex.WebBlazor.Components.Models.Properties.Rules;

namespace Brirobex.WebBlazor.Components.PropertyRules
{
    public partial class PropertyRuleForm : ComponentBase
    {
        [Parameter] public IEditablePropertyRuleModel Rule { get; set; }
        [Parameter] public EventCallback<IEditablePropertyRuleModel> OnDelete { get; set;}
        [Parameter] public EventCallback FormChanged { get; set; }

        public string RuleText
        {
            get => Rule.Text;
            set
            {
                // Strings compare by value, so entering identical text again does not notify the
                // parent.
                if (value != Rule.Text)
                {
                    Rule.Text = value;
                    FormChanged.InvokeAsync();
                }
            }
        }

        public string RuleHyperlink
        {
            get => Rule.Hyperlink;
            set
            {
                // Same compare-then-notify rule as RuleText: an unchanged hyperlink raises
                // nothing.
                if (value != Rule.Hyperlink)
                {
                    Rule.Hyperlink = value;
                    FormChanged.InvokeAsync();
                }
            }
        }

        private void OnDeleteClicked()
        {
            OnDelete.InvokeAsync(Rule);
        }
    }
}
