// Stand-in back end: the in-memory store. It starts empty but for the system administrator of the settings;
// every other record is what the client created. Each area of the api keeps its records in its own part of
// this partial class (Store.*.cs).
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.AspNetCore.Identity;

namespace ApiServer;

public partial class Store
{
    private long _lastId;
    private readonly PasswordHasher<UserRecord> _hasher = new();

    /// <summary>Taken by every handler that reads or changes records, so requests don't interleave.</summary>
    public object Lock { get; } = new();

    public List<UserRecord> Users { get; } = new();

    public Store(string adminEmail, string adminPassword)
    {
        var admin = AddUser(adminEmail, adminPassword, "System", "Administrator");
        admin.IsSystemAdmin = true;
        admin.EmailConfirmed = true;
    }

    public long NextId() => Interlocked.Increment(ref _lastId);

    public UserRecord AddUser(string email, string password, string firstName, string lastName)
    {
        var user = new UserRecord { Id = NextId(), Email = email, FirstName = firstName, LastName = lastName };
        SetPassword(user, password);
        Users.Add(user);
        return user;
    }

    public void SetPassword(UserRecord user, string password) => user.PasswordHash = _hasher.HashPassword(user, password);

    public bool CheckPassword(UserRecord user, string password) =>
        user.PasswordHash != null && password != null &&
        _hasher.VerifyHashedPassword(user, user.PasswordHash, password) != PasswordVerificationResult.Failed;

    public UserRecord FindUser(long? id) => Users.FirstOrDefault(u => u.Id == id);

    public UserRecord FindUser(string email) =>
        Users.FirstOrDefault(u => string.Equals(u.Email, email?.Trim(), System.StringComparison.OrdinalIgnoreCase));
}

public class UserRecord
{
    public long Id { get; set; }
    public string Email { get; set; }
    public string PasswordHash { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string PhoneNumber { get; set; }
    public bool IsSystemAdmin { get; set; }
    public bool EmailConfirmed { get; set; }
    public long? ActiveCompanyId { get; set; }
    /// <summary>The one-time token of the last emailed login link or password reset.</summary>
    public string EmailedToken { get; set; }
    public Portable.Dtos.Enums.SystemMaintenance.ElevatedPrivilege? ElevatedPrivilege { get; set; }
}
