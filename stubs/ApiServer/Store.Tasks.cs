// Stand-in back end: tasks and task templates. A task keeps the TaskDto the client last saved, with the code
// that opens it by a shared link.
using System.Collections.Generic;
using System.Linq;
using Portable.Dtos.Tasks;
using Portable.Dtos.User;

namespace ApiServer;

public partial class Store
{
    public List<TaskRecord> Tasks { get; } = new();
    public List<TaskTemplateDto> TaskTemplates { get; } = new();

    public TaskRecord FindTask(long id) => Tasks.FirstOrDefault(t => t.Task.Id == id);

    public UserProfileDto Profile(long userId)
    {
        var user = FindUser(userId);
        return user == null ? null : new UserProfileDto { UserId = user.Id, FirstName = user.FirstName, LastName = user.LastName, Email = user.Email };
    }

    /// <summary>The active members of a company as the profiles the client lists.</summary>
    public List<UserProfileDto> MemberProfiles(long? companyId) =>
        Memberships.Where(m => m.CompanyId == companyId && m.Status == BriroBex.Portable.Common.Enums.CompanyMembershipStatus.Active)
            .Select(m => Profile(m.UserId)).Where(p => p != null).ToList();
}

public class TaskRecord
{
    public TaskDto Task { get; set; }
    public long CreatorId { get; set; }
    public string AuthCode { get; set; }
}
