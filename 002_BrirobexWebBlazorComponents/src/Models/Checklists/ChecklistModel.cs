/*
 * Checklist with value equality: two instances match when their Id and Description are equal and
 * their checkbox and subtask lists match item by item, using the comparers declared beside
 * CheckboxModel and SubtaskModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brirobex.WebBlazor.Components.Models.Checklists;

public class ChecklistModel : IEquatable<ChecklistModel>
{
    public List<CheckboxModel> Checkboxes { get; set; } = [];

    public List<SubtaskModel> Subtasks { get; init; } = [];

    internal long? Id { get; init; }

    public string Description { get; init; }

    public bool Equals(ChecklistModel? other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // SequenceEqual is order-sensitive, so the same checkboxes in a different order make the
        // checklists unequal.
        return Id == other.Id && Description == other.Description
            && Checkboxes.SequenceEqual(other.Checkboxes, new CheckboxModelEqualityComparer())
            && Subtasks.SequenceEqual(other.Subtasks, new SubtaskModelEqualityComparer());
    }

    public override bool Equals(object? obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
            return true;
        // The runtime types must match exactly, so an instance of a derived type never equals a
        // base instance.
        if (obj.GetType() != this.GetType())
            return false;
        return this.Equals((ChecklistModel)obj);
    }

    public override int GetHashCode()
    {
        // Hashes only Id and Description, which Equals also requires to match, so equal checklists
        // always share a hash.
        return HashCode.Combine(this.Id, this.Description);
    }
}
