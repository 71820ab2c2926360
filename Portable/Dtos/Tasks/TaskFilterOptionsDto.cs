/*
 * Four lists of choices, for properties, assignees, creators and owning companies, each starting
 * empty so an unfilled group reads as an empty list, not null.
 */
using System.Collections.Generic;
using Portable.Dtos.Companies;
using Portable.Dtos.Properties;
using Portable.Dtos.User;

namespace Portable.Dtos.Tasks;

public class TaskFilterOptionsDto
{
    public List<PropertyTextDto> Properties { get; set; } = new();
    public List<UserProfileDto> Assignees { get; set; } = new();
    public List<UserProfileDto> Creators { get; set; } = new();
    public List<CompanyNameDto> OwningCompanies { get; set; } = new();
}
