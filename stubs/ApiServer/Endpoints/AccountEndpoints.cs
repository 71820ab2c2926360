// Stand-in back end: the account area: the suggested properties of the user (sidebar count, set-up list, reject), the
// account's registration, email confirmation, password routes and the dashboard's figures. The emails are not sent:
// their links are written to the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Mail;
using BriroBex.Portable.Common.DataEnums.Risks;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Utils;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Portable.Dtos;
using Portable.Dtos.Account;
using Portable.Dtos.Account.Identity;
using Portable.Dtos.Dashboard;
using Portable.Dtos.MonitoredProperties;
using Portable.Dtos.User;

namespace ApiServer.Endpoints;

public static class AccountEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("api/properties/suggestions/count", (HttpContext context) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                return Api.Ok(user == null ? 0 : store.SuggestedProperties.Count(p => SameEmail(p.Email, user.Email)));
            }
        });

        app.MapGet("api/properties/suggestions", (HttpContext context) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                return Api.Ok(user == null ? new List<SuggestedPropertyDto>() : store.SuggestedProperties.Where(p => SameEmail(p.Email, user.Email)).Select(p => AccountSetupEndpoints.ForUser(store, user, p)).ToList());
            }
        });

        app.MapGet("api/properties/suggestions/first-monitoring-company", (HttpContext context) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var first = user == null ? null : store.SuggestedProperties.FirstOrDefault(p => SameEmail(p.Email, user.Email));
                return Api.Ok(store.FindCompany(first?.SuggestingCompanyId)?.Name);
            }
        });

        app.MapPost("api/properties/suggestions/reject", async (HttpContext context) =>
        {
            var dto = await Api.Body<SuggestedPropertyRejectionListDto>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var ids = dto?.RejectedSuggestions?.Select(r => r.SuggestionId).ToList() ?? new List<long>();
                var removed = user == null ? 0 : store.SuggestedProperties.RemoveAll(p => ids.Contains(p.Id) && SameEmail(p.Email, user.Email));
                return Api.Ok(removed > 0);
            }
        });

        MapRegistration(app, store);
        MapPasswords(app, store);
        MapDashboard(app, store);
    }

    /// <summary>
    /// The dashboard's widgets for a company, counted from the records of the other areas: the team from the active
    /// memberships (on site: checked in at a property and not checked out; overdue: none, as no expected departure is
    /// kept), risks and incidents of the company's properties, and the check-ins at them per property and day.
    /// </summary>
    private static void MapDashboard(WebApplication app, Store store)
    {
        app.MapGet("api/dashboard/team-locator/counts", (HttpContext context, long companyId) => Dashboard<TeamLocatorDashboardDto>(store, context, companyId, () =>
        {
            var memberIds = store.ActiveMembers(companyId).Select(m => m.UserId).ToHashSet();
            var onsite = store.Visits.Where(v => v.CheckOutUtc == null && memberIds.Contains(v.UserId) && store.FindProperty(v.PropertyId) != null)
                .Select(v => v.UserId).Distinct().Count();
            return new TeamLocatorDashboardDto { TotalMembersCount = memberIds.Count, OnsiteMembersCount = onsite };
        }));

        app.MapGet("api/dashboard/risks/count", (HttpContext context, long companyId, string sinceUtc) => Dashboard(store, context, companyId, () =>
        {
            var since = Since(sinceUtc);
            return store.CompanyProperties(companyId).Select(p => (Property: p, Risks: store.Risks.Where(r => r.PropertyId == p.Id && !r.IsDeleted).ToList()))
                .Where(x => x.Risks.Count > 0)
                .Select(x => new RiskDashboardDto
                {
                    PropertyId = x.Property.Id,
                    UnManagedRisks = x.Risks.Count(r => UnmanagedStates.Contains(r.Risk.MitigationState)),
                    NewReportedRisks = x.Risks.Count(r => r.Risk.CreatedUtc >= since)
                }).ToList();
        }));

        app.MapGet("api/dashboard/incidents/count", (HttpContext context, long companyId, string sinceUtc) => Dashboard(store, context, companyId, () =>
        {
            var since = Since(sinceUtc);
            return store.CompanyIncidents(companyId)
                .GroupBy(i => i.PropertyId)
                .Select(g => new IncidentDashboardDto { PropertyId = g.Key, TotalIncidents = g.Count(), NewIncidents = g.Count(i => i.Incident.ReportedUtc >= since) })
                .ToList();
        }));

        app.MapGet("api/dashboard/check-in/counts", (HttpContext context, long companyId, string sinceUtc) => Dashboard(store, context, companyId, () =>
        {
            var since = Since(sinceUtc);
            var propertyIds = store.CompanyProperties(companyId).Select(p => p.Id).ToHashSet();
            // Arrivals are the phone app's automatic arrivals, of which the stand-in keeps none.
            return store.Visits.Where(v => propertyIds.Contains(v.PropertyId) && v.CheckInUtc >= since)
                .GroupBy(v => (v.PropertyId, Day: DateTime.SpecifyKind(v.CheckInUtc.Date, DateTimeKind.Unspecified)))
                .Select(g => new CheckinDashboardDto
                {
                    PropertyId = g.Key.PropertyId, Day = g.Key.Day, CheckInCount = g.Count(), ArrivalCount = 0
                }).ToList();
        }));
    }

    /// <summary>Risks that nobody has started to manage.</summary>
    internal static readonly RiskMitigationState[] UnmanagedStates = { RiskMitigationState.New, RiskMitigationState.Identified, RiskMitigationState.Unmitigated };

    /// <summary>The client writes the date as M/d/yyyy hh:mm:ss tt in UTC; anything unreadable counts from the start.</summary>
    private static DateTime Since(string sinceUtc) =>
        DateTime.TryParseExact(sinceUtc, "M/d/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var since) ||
        DateTime.TryParse(sinceUtc, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out since)
            ? since : DateTime.MinValue;

    private static IResult Dashboard<T>(Store store, HttpContext context, long companyId, Func<T> figures)
    {
        lock (store.Lock)
        {
            var user = store.FindUser(context.UserId());
            return user == null || store.FindCompany(companyId) == null || !store.IsMember(user.Id, companyId)
                ? Api.Fail<T>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden)
                : Api.Ok(figures());
        }
    }

    private static void MapRegistration(WebApplication app, Store store)
    {
        app.MapPost("api/" + ApiRoutes.Accounts.IsEmailAvailable, async (HttpContext context) =>
        {
            var email = await Api.Body<string>(context.Request);
            lock (store.Lock)
            {
                return Api.Ok(IsValidEmail(email) && store.FindUser(email)?.PasswordHash == null);
            }
        });

        app.MapPost("api/" + ApiRoutes.Accounts.Register, async (HttpContext context, ILogger<Store> log) =>
        {
            var dto = await Api.Body<RegisterDto>(context.Request);
            UserRecord user;
            lock (store.Lock)
            {
                if (!IsValidEmail(dto?.Email) || store.FindUser(dto.Email)?.PasswordHash != null)
                {
                    return Api.BadRequest<RegisterResponseDto>(ErrorCode.InvalidEmailAddress);
                }
                var password = Password(context, dto.Password, dto.ProtectedData, dto.Email);
                if (string.IsNullOrWhiteSpace(password) || string.IsNullOrWhiteSpace(dto.FirstName) || string.IsNullOrWhiteSpace(dto.LastName))
                {
                    return Api.BadRequest<RegisterResponseDto>(ErrorCode.Unknown);
                }
                // An invited pre-user who registers by the form takes over their record.
                user = store.FindUser(dto.Email) ?? store.AddUser(dto.Email.Trim(), password, dto.FirstName, dto.LastName);
                user.FirstName = dto.FirstName.Trim();
                user.LastName = dto.LastName.Trim();
                user.PhoneNumber = PhoneUtils.FormatPhoneNumber(dto.PhonePrefix, dto.PhoneNumber);
                store.SetPassword(user, password);
                var token = store.AddEmailedToken(user, ConfirmEmailPurpose);
                log.LogInformation("Confirm-email link for {Email}: {Link}", user.Email, $"{Host(context)}/account/confirm-email?token={token.Token}");
            }
            await AuthEndpoints.SignIn(context, user, false);
            return Api.Ok(new RegisterResponseDto { LoginSucceeded = true, UserId = user.Id });
        });

        app.MapPost("api/users/confirm-email", async (HttpContext context) =>
        {
            var dto = await Api.Body<ConfirmEmailDto>(context.Request);
            lock (store.Lock)
            {
                var token = store.FindEmailedToken(dto?.Token, ConfirmEmailPurpose);
                var error = TokenError(token);
                if (error != null)
                {
                    return Api.BadRequest<bool>(error.Value);
                }
                token.IsUsed = true;
                store.FindUser(token.UserId).EmailConfirmed = true;
                return Api.Ok(true);
            }
        });

        app.MapGet("api/PreUsers/{id:long}/{authCode}", (long id, string authCode) =>
        {
            lock (store.Lock)
            {
                var preUser = FindPreUser(store, id, authCode);
                return preUser == null
                    ? Api.NotFound<PreUserDto>()
                    : Api.Ok(new PreUserDto { FirstName = preUser.FirstName, LastName = preUser.LastName, PhoneNumber = preUser.PhoneNumber });
            }
        });

        app.MapPost("api/PreUsers/{preUserId:long}/{authCode}/CompleteRegistration", async (HttpContext context, long preUserId, string authCode) =>
        {
            var dto = await Api.Body<CompleteRegistrationDto>(context.Request);
            UserRecord user;
            lock (store.Lock)
            {
                user = FindPreUser(store, preUserId, authCode);
                if (user == null)
                {
                    return Api.BadRequest<RegisterResponseDto>(ErrorCode.NoAccessCodeFound);
                }
                var password = Password(context, dto?.Password, dto?.ProtectedData, user.Email);
                if (string.IsNullOrWhiteSpace(password) || string.IsNullOrWhiteSpace(dto.FirstName) || string.IsNullOrWhiteSpace(dto.LastName))
                {
                    return Api.BadRequest<RegisterResponseDto>(ErrorCode.Unknown);
                }
                user.FirstName = dto.FirstName.Trim();
                user.LastName = dto.LastName.Trim();
                user.PhoneNumber = dto.PhoneNumber;
                store.SetPassword(user, password);
                // The invite link reached the user's inbox, which confirms the email, and accepts the company invite it
                // carried (a pre-company's contact has none: they go on to claim the company).
                user.EmailConfirmed = true;
                var invite = store.Memberships.FirstOrDefault(m => m.UserId == user.Id && m.AuthCode == authCode);
                if (invite?.Status == CompanyMembershipStatus.Invited && store.FindCompany(invite.CompanyId) != null)
                {
                    invite.Status = CompanyMembershipStatus.Active;
                    invite.JobTitle = string.IsNullOrWhiteSpace(dto.JobTitle) ? invite.JobTitle : dto.JobTitle.Trim();
                    invite.LastModifiedUtc = DateTime.UtcNow;
                    user.ActiveCompanyId ??= invite.CompanyId;
                }
            }
            await AuthEndpoints.SignIn(context, user, false);
            return Api.Ok(new RegisterResponseDto { LoginSucceeded = true, UserId = user.Id });
        });
    }

    private static void MapPasswords(WebApplication app, Store store)
    {
        app.MapPost("api/account/reset-password-link", async (HttpContext context, ILogger<Store> log) =>
        {
            var dto = await Api.Body<ForgotPasswordDto>(context.Request);
            lock (store.Lock)
            {
                if (!IsValidEmail(dto?.Email))
                {
                    return Api.BadRequest<NoContentResponse>(ErrorCode.InvalidEmailAddress);
                }
                // An unknown email gets the same answer, so the form tells no one who has an account.
                var user = store.FindUser(dto.Email);
                if (user?.PasswordHash != null)
                {
                    var token = store.AddEmailedToken(user, ResetPasswordPurpose);
                    var email = Uri.EscapeDataString(user.Email);
                    log.LogInformation("Reset-password links for {Email}: {Link} (app: {AppLink})", user.Email,
                        $"{Host(context)}/account/reset-password?email={email}&reset-code={token.Token}",
                        $"{Host(context)}/app-link/reset-password?email={email}&token={token.Token}");
                }
                return Api.Ok(new NoContentResponse());
            }
        });

        app.MapPost("api/account/reset-password", async (HttpContext context) =>
        {
            var dto = await Api.Body<Portable.Dtos.Account.ResetPasswordDto>(context.Request);
            lock (store.Lock)
            {
                var token = store.FindEmailedToken(dto?.Token, ResetPasswordPurpose);
                var error = TokenError(token);
                if (error != null)
                {
                    return Api.BadRequest<bool>(error.Value);
                }
                var user = store.FindUser(token.UserId);
                if (!SameEmail(user.Email, dto.Email))
                {
                    return Api.BadRequest<bool>(ErrorCode.ClientIdentityMismatch);
                }
                if (string.IsNullOrEmpty(dto.NewPassword) || (dto.ConfirmPassword != null && dto.ConfirmPassword != dto.NewPassword))
                {
                    return Api.BadRequest<bool>(ErrorCode.Unknown);
                }
                token.IsUsed = true;
                store.SetPassword(user, dto.NewPassword);
                return Api.Ok(true);
            }
        });

        app.MapPost("api/" + ApiRoutes.Auth.ResetPassword(), async (HttpContext context) =>
        {
            var dto = await Api.Body<Portable.Dtos.Account.Identity.ResetPasswordDto>(context.Request);
            lock (store.Lock)
            {
                var token = store.FindEmailedToken(dto?.ResetCode, ResetPasswordPurpose);
                var user = store.FindUser(token?.UserId);
                var errors = new IdentityResponse();
                if (TokenError(token) != null || !SameEmail(user.Email, dto.Email))
                {
                    errors.Errors["InvalidToken"] = new List<string> { "Invalid token." };
                }
                else if (string.IsNullOrEmpty(dto.NewPassword))
                {
                    errors.Errors["PasswordRequired"] = new List<string> { "A new password is required." };
                }
                if (errors.Errors.Any())
                {
                    return Api.Json(errors, StatusCodes.Status400BadRequest);
                }
                token.IsUsed = true;
                store.SetPassword(user, dto.NewPassword);
                return Api.Json(errors, StatusCodes.Status200OK);
            }
        });

        app.MapPost("api/users/{userId:long}/password", async (HttpContext context, long userId) =>
        {
            var dto = await Api.Body<ChangePasswordDto>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null || user.Id != userId)
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                if (!store.CheckPassword(user, dto?.CurrentPassword))
                {
                    return Api.BadRequest<bool>(ErrorCode.InvalidLoginAttempt);
                }
                if (string.IsNullOrEmpty(dto.NewPassword) || dto.NewPassword != dto.ConfirmPassword)
                {
                    return Api.BadRequest<bool>(ErrorCode.Unknown);
                }
                store.SetPassword(user, dto.NewPassword);
                return Api.Ok(true);
            }
        });
    }

    private const string ConfirmEmailPurpose = "confirm-email";
    private const string ResetPasswordPurpose = "reset-password";

    private static ErrorCode? TokenError(EmailedTokenRecord token) =>
        token == null ? ErrorCode.NoAccessCodeFound
        : token.IsUsed ? ErrorCode.AccessCodeUsed
        : token.ExpiresUtc < DateTime.UtcNow ? ErrorCode.AccessCodeExpired
        : null;

    /// <summary>
    /// An invited user without a password, whose invite (membership) carries the auth code, or the contact of a
    /// pre-company whose link carries it.
    /// </summary>
    private static UserRecord FindPreUser(Store store, long id, string authCode)
    {
        var user = store.FindUser(id);
        return user?.PasswordHash == null && (store.Memberships.Any(m => m.UserId == id && m.AuthCode == authCode)
            || store.PreCompanies.Any(p => p.ContactAuthCode == authCode && SameEmail(p.Details?.Email, user?.Email))) ? user : null;
    }

    /// <summary>
    /// The password the form gave; with none, when a sign-in provider vouched for the email (the SSO stand-in's
    /// ProtectedData), one that nobody knows: the person signs in through the provider.
    /// </summary>
    private static string Password(HttpContext context, string password, string protectedData, string email) =>
        string.IsNullOrWhiteSpace(password) && SsoEndpoints.VouchedEmail(context, protectedData) is { } vouched && SameEmail(vouched, email)
            ? AuthEndpoints.NewToken() : password;

    internal static bool IsValidEmail(string email) => !string.IsNullOrWhiteSpace(email) && MailAddress.TryCreate(email.Trim(), out _);

    private static string Host(HttpContext context) => $"{context.Request.Scheme}://{context.Request.Host}";

    private static bool SameEmail(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
}
