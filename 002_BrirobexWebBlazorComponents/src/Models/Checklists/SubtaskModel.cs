/*
 * Subtask entry of a checklist, with an internal comparer that ChecklistModel uses to compare its
 * subtask lists element by element.
 */
namespace Brirobex.WebBlazor.Components.Models.Checklists
{
    using System.Collections.Generic;
    using BriroBex.Portable.Common.Enums.Tasks;

    public class SubtaskModel
    {
        public long TaskId { get; set; }

        public string Name { get; set; }

        public TaskStatus TaskStatus { get; set; }

        public bool HasEditPermission { get; set; }
    }

    internal class SubtaskModelEqualityComparer : IEqualityComparer<SubtaskModel>
    {
        public bool Equals(SubtaskModel x, SubtaskModel y)
        {
            if (x == null && y == null)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // Two nulls are equal and a single null is not; unlike the checkbox comparer, every
            // property is compared, including HasEditPermission.
            return x.TaskId == y.TaskId && x.Name == y.Name && x.TaskStatus == y.TaskStatus && x.HasEditPermission == y.HasEditPermission;
        }

        public int GetHashCode(SubtaskModel obj)
        {
            return obj.GetHashCode();
        }
    }
}
