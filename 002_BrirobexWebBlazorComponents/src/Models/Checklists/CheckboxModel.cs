/*
 * Checkbox item of a checklist, with an internal comparer that ChecklistModel uses to compare its
 * checkbox lists element by element.
 */
using System.Collections.Generic;

namespace Brirobex.WebBlazor.Components.Models.Checklists
{
    public class CheckboxModel
    {
        public long? Id { get; set; }
        public string Name { get; set; }
        public bool IsChecked { get; set; }
        public bool IsEditable { get; set; }
        public string Notes { get; set; }
    }

    internal class CheckboxModelEqualityComparer : IEqualityComparer<CheckboxModel>
    {
        public bool Equals(CheckboxModel x, CheckboxModel y)
        {
            if (x == null && y == null)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // Two nulls are equal and a single null is not; otherwise only Id, Name and IsChecked
            // are compared, so checkboxes that differ only in IsEditable or Notes still count as
            // equal.
            return x.Id == y.Id && x.Name == y.Name && x.IsChecked == y.IsChecked;
        }

        public int GetHashCode(CheckboxModel obj)
        {
            return obj.GetHashCode();
        }
    }
}
