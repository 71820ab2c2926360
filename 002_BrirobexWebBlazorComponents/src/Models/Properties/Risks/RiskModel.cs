/*
 * Risk edit model extending BaseRiskModel with likelihood, harm, mitigation state, an optional
 * property link and a management-action checklist. CopyFrom builds a snapshot with new list
 * containers and rebuilt checklist items, and EqualsForEdit compares the user-editable fields so a
 * copy can be checked for unsaved changes.
 */
using Brirobex.WebBlazor.Components.Models.Checklists;
using BriroBex.Portable.Common.DataEnums.Risks;

namespace Brirobex.WebBlazor.Components.Models.Properties.Risks;

public class RiskModel : BaseRiskModel
{
    internal RiskLikelihood Likelihood { get; set; }

    internal RiskPotentialHarm PotentialHarm { get; set; }

    internal RiskMitigationState MitigationState { get; set; }

    internal DateTime? AutoEliminationDateTime { get; set; }

    internal long? PropertyId { get; set; }

    internal PropertyNameAndConnectionModel? Property { get; set; } = null;

    public ChecklistModel ManagementActions { get; set; } = new();

    /// <summary>
    /// Treated as new whenever the inherited Id has no value.
    /// </summary>
    internal bool IsNewRisk => !this.Id.HasValue;

    internal RiskModel Copy()
    {
        RiskModel copyOfRiskModel = new RiskModel();
        copyOfRiskModel.CopyFrom(this);
        return copyOfRiskModel;
    }

    internal void CopyFrom(RiskModel toCopy)
    {
        this.Id = toCopy.Id;
        this.CreatedUtc = toCopy.CreatedUtc;
        this.Description = toCopy.Description;
        this.MitigationState = toCopy.MitigationState;
        this.Title = toCopy.Title;
        this.Location = toCopy.Location.Copy();
        this.RiskType = toCopy.RiskType;
        this.Likelihood = toCopy.Likelihood;
        this.PotentialHarm = toCopy.PotentialHarm;
        // Images and Files get new list containers, so edits to the copy's lists don't reach the
        // source, but the items in them are shared.
        this.Images = new ImageList(toCopy.Images.ToList());
        this.LastModifiedUtc = toCopy.LastModifiedUtc;
        this.AutoEliminationDateTime = toCopy.AutoEliminationDateTime;
        // The source's ManagementActions, Checkboxes and Subtasks must be non-null here, since
        // they are read without null checks.
        this.ManagementActions = new ChecklistModel()
        {
            Id = toCopy.ManagementActions.Id,
            Description = toCopy.ManagementActions.Description,
            Checkboxes = toCopy.ManagementActions.Checkboxes.Select(c => new CheckboxModel
            {
                Id = c.Id,
                Name = c.Name,
                IsChecked = c.IsChecked
            }).ToList(),
            Subtasks = toCopy.ManagementActions.Subtasks.Select(s => new SubtaskModel
            {
                TaskId = s.TaskId,
                Name = s.Name,
                TaskStatus = s.TaskStatus,
                HasEditPermission = s.HasEditPermission,
            }).ToList()
        };

        this.Files = new(toCopy.Files.ToList());
        this.PropertyId = toCopy.PropertyId;
        // The property link is copied field by field only when present, so null stays null.
        this.Property = toCopy.Property == null ? null : new PropertyNameAndConnectionModel
        {
            Id = toCopy.Property.Id,
            Name = toCopy.Property.Name,
            CompanyFarmConnectionType = toCopy.Property.CompanyFarmConnectionType,
        };
    }

    /// <summary>
    /// Id, CreatedUtc, LastModifiedUtc and the Property object are left out; only PropertyId stands
    /// for the property link.
    /// </summary>
    internal bool EqualsForEdit(RiskModel other)
    {
        if (other is null) return false;

        return this.RiskType == other.RiskType
            && this.Title == other.Title
            && this.Description == other.Description
            && this.Images.SequenceEqual(other.Images)
            && this.AutoEliminationDateTime == other.AutoEliminationDateTime
            && this.PotentialHarm == other.PotentialHarm
            && this.Likelihood == other.Likelihood
            && this.MitigationState == other.MitigationState
            && this.Location.Equals(other.Location)
            && ((this.ManagementActions == null && other.ManagementActions == null)
                || (this.ManagementActions?.Equals(other.ManagementActions)
                == true))
            && this.Files.SequenceEqual(other.Files)
            && this.PropertyId == other.PropertyId;
    }
}
