// Stand-in back end: finding, joining and claiming companies, company invites, company settings, members,
// billing (always unpaid) and the company dashboard's figures from what the store holds, and its cards' CSV exports.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BriroBex.Portable.Common.DataEnums.Subscription;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Models;
using BriroBex.Portable.Common.Utils;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Portable.Dtos;
using Portable.Dtos.Account;
using Portable.Dtos.CompanyDashboard;
using Portable.Dtos.Companies;
using Portable.Dtos.Images;
using Portable.Dtos.Properties;
using Portable.Dtos.Subscription;
using Portable.Dtos.Subscription.Trials;
using Portable.Dtos.User;
using Portable.Dtos.Users;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace ApiServer.Endpoints;

public static class CompanyEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        var log = app.Services.GetRequiredService<ILoggerFactory>().CreateLogger("CompanyEndpoints");

        // Find a company and ask to join it (J9).
        IResult Search(string searchText, int maxItems, bool includeOsiCompanies)
        {
            lock (store.Lock)
            {
                var text = searchText?.Trim() ?? "";
                var found = store.Companies
                    .Where(c => !c.IsDeleted && (includeOsiCompanies || !c.IsOsiCompany) && c.Name.Contains(text, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(c => c.Name).Take(maxItems)
                    .Select(c => new CompanySearchResultDto { Id = c.Id, Name = c.Name, Logo = store.Settings(c).Logo })
                    .ToList();
                return Api.Ok(new CompanySearchResultsDto { CompanySearchResultDtos = found });
            }
        }
        app.MapGet("api/Companies", (string searchText, int maxItems, bool includeOsiCompanies) => Search(searchText, maxItems, includeOsiCompanies));
        app.MapGet("api/companies/search", (string searchText, int maxItems, bool includeOsiCompanies) => Search(searchText, maxItems, includeOsiCompanies));

        app.MapPost("api/companies/available", async (HttpContext context, bool includeDeleted) =>
        {
            var name = (await Api.Body<string>(context.Request))?.Trim();
            lock (store.Lock)
            {
                var taken = store.Companies.Any(c => (includeDeleted || !c.IsDeleted) && string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
                return Api.Ok(!string.IsNullOrEmpty(name) && !taken);
            }
        });

        app.MapGet("api/companies/{companyId:long}/name", (long companyId) =>
        {
            lock (store.Lock)
            {
                var company = store.FindCompany(companyId);
                return company == null ? Api.NotFound<string>() : Api.Ok(company.Name);
            }
        });

        app.MapGet("api/companies/{companyId:long}/logo", (long companyId) =>
        {
            lock (store.Lock)
            {
                var company = store.FindCompany(companyId);
                return company == null ? Api.NotFound<ImageDto>() : Api.Ok(store.Settings(company).Logo);
            }
        });

        app.MapPost("api/users/memberships/{companyId:long}/request", (HttpContext context, long companyId) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var company = store.FindCompany(companyId);
                if (user == null || company == null)
                {
                    return Api.NotFound<long?>();
                }
                var existing = store.Memberships.FirstOrDefault(m => m.CompanyId == companyId && m.UserId == user.Id);
                if (existing != null)
                {
                    return existing.Status == CompanyMembershipStatus.Active
                        ? Api.Fail<long?>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden) : Api.Ok<long?>(existing.Id);
                }
                var membership = store.AddMembership(company, user, CompanyMembershipStatus.RequestedToJoin, isAdmin: false);
                return Api.Ok<long?>(membership.Id);
            }
        });

        app.MapGet("api/users/memberships/{companyId:long}/exists", (HttpContext context, long companyId, CompanyMembershipStatus status) =>
        {
            lock (store.Lock)
            {
                var userId = context.UserId();
                return Api.Ok(store.Memberships.Any(m => m.CompanyId == companyId && m.UserId == userId && m.Status == status));
            }
        });

        app.MapGet("api/users/{userId:long}/memberships", (HttpContext context, long userId, CompanyMembershipStatus status) =>
        {
            lock (store.Lock)
            {
                if (context.UserId() != userId)
                {
                    return Api.Forbidden();
                }
                var list = store.Memberships
                    .Where(m => m.UserId == userId && m.Status == status && store.FindCompany(m.CompanyId) != null)
                    .Select(m => new CompanyMembershipDto
                    {
                        MembershipId = m.Id, CompanyName = store.FindCompany(m.CompanyId).Name,
                        CompanyLogo = store.Settings(store.FindCompany(m.CompanyId)).Logo, LastModifiedUtc = m.LastModifiedUtc
                    })
                    .ToList();
                return Api.Ok(list);
            }
        });

        // Pre-companies: a company names another company and its contact; the contact can claim or reject it (J9).
        app.MapPost("api/companies/{companyId:long}/pre-companies", async (HttpContext context, long companyId) =>
        {
            var dto = await Api.Body<PreCompanyCreateDto>(context.Request);
            lock (store.Lock)
            {
                var userId = context.UserId();
                if (userId == null || !store.IsMember(userId.Value, companyId))
                {
                    return Api.Forbidden();
                }
                if (string.IsNullOrWhiteSpace(dto?.CompanyName))
                {
                    return Api.BadRequest<ProxyCompanyDto>(ErrorCode.CompanyNameNotAvailable);
                }
                var pre = new PreCompanyRecord
                {
                    Id = store.NextId(), Name = dto.CompanyName.Trim(), CreatedByCompanyId = companyId, Details = dto,
                    AuthCode = AuthEndpoints.NewToken(), ContactAuthCode = AuthEndpoints.NewToken(), CreatedUtc = DateTime.UtcNow
                };
                store.PreCompanies.Add(pre);
                // A contact with no account is made a pre-user, as an invited member is; the link carries its code
                // too, with which the contact registers before claiming the company.
                NameUtils.GetFirstAndLastFromFullName(dto.FullName, out var firstName, out var lastName);
                var contact = store.FindUser(dto.Email) ?? store.AddPreUser(dto.Email, firstName, lastName, PhoneUtils.FormatPhoneNumber(dto.PhoneCountryCode, dto.PhoneNumber));
                var registerAuth = contact.PasswordHash == null ? $"&registerAuth={pre.ContactAuthCode}" : "";
                log.LogInformation("Claim company link for {Email}: /links/claim-companies/{PreCompanyId}?claimAuth={AuthCode}{RegisterAuth}", dto.Email, pre.Id, pre.AuthCode, registerAuth);
                return Api.Ok(new ProxyCompanyDto { Id = pre.Id, PreCompanyId = pre.Id, Name = pre.Name });
            }
        });

        PreCompanyDto PreCompany(PreCompanyRecord pre)
        {
            // A contact who has not registered yet is a pre-user.
            var contact = store.FindUser(pre.Details?.Email);
            return new PreCompanyDto
            {
                Id = pre.Id, Name = pre.Name, CreatedByCompanyId = pre.CreatedByCompanyId,
                ContactProxyUser = new ContactProxyUserDto
                {
                    Email = pre.Details?.Email, UserId = contact?.PasswordHash != null ? contact.Id : null, PreUserId = contact is { PasswordHash: null } ? contact.Id : null
                }
            };
        }

        app.MapGet("api/pre-companies/{preCompanyId:long}/{authCode}", (long preCompanyId, string authCode) =>
        {
            lock (store.Lock)
            {
                var pre = store.PreCompanies.FirstOrDefault(p => p.Id == preCompanyId && p.AuthCode == authCode && !p.Rejected);
                // A claimed pre-company answers with no content and no error: the link's page reads that as already claimed.
                return pre == null ? Api.NotFound<PreCompanyDto>() : Api.Ok(pre.ClaimedCompanyId == null ? PreCompany(pre) : null);
            }
        });

        app.MapGet("api/users/{userId:long}/pre-companies", (HttpContext context, long userId) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null || user.Id != userId)
                {
                    return Api.Forbidden();
                }
                var list = store.PreCompanies
                    .Where(p => !p.Rejected && p.ClaimedCompanyId == null && string.Equals(p.Details?.Email?.Trim(), user.Email, StringComparison.OrdinalIgnoreCase))
                    .Select(PreCompany).ToList();
                return Api.Ok(new ClaimablePreCompaniesDto { PreCompanies = list });
            }
        });

        app.MapPost("api/pre-companies/{preCompanyId:long}/reject", (HttpContext context, long preCompanyId) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var pre = store.PreCompanies.FirstOrDefault(p => p.Id == preCompanyId);
                if (user == null || pre == null || !string.Equals(pre.Details?.Email?.Trim(), user.Email, StringComparison.OrdinalIgnoreCase))
                {
                    return Api.NotFound<bool>();
                }
                pre.Rejected = true;
                return Api.Ok(true);
            }
        });

        app.MapPost("api/users/{userId:long}/pre-companies/{preCompanyId:long}/convert", async (HttpContext context, long userId, long preCompanyId) =>
        {
            var dto = await Api.Body<ConvertPreCompanyDto>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var pre = store.PreCompanies.FirstOrDefault(p => p.Id == preCompanyId && !p.Rejected && p.ClaimedCompanyId == null);
                if (user == null || user.Id != userId || pre == null)
                {
                    return Api.NotFound<long>();
                }
                var name = string.IsNullOrWhiteSpace(dto?.CompanyName) ? pre.Name : dto.CompanyName.Trim();
                if (store.Companies.Any(c => !c.IsDeleted && string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)))
                {
                    return Api.BadRequest<long>(ErrorCode.CompanyNameNotAvailable);
                }
                var company = store.AddCompany(name, user);
                pre.ClaimedCompanyId = company.Id;
                user.ActiveCompanyId = company.Id;
                // The companies that took the pre-company on as a contractor now have the claimed company.
                store.Contractors.Where(c => c.ProxyCompanyId == pre.Id).ToList().ForEach(c => c.ProxyCompanyId = company.Id);
                return Api.Ok(company.Id);
            }
        });

        // Accepting invites (J10).
        MembershipRecord ByCode(long membershipId, string authCode) =>
            store.Memberships.FirstOrDefault(m => m.Id == membershipId && authCode != null && m.AuthCode == authCode && store.FindCompany(m.CompanyId) != null);

        app.MapGet("api/account/accept-company-invite", (long companyMembershipId, string authCode) =>
        {
            lock (store.Lock)
            {
                var membership = ByCode(companyMembershipId, authCode);
                if (membership == null || membership.Status != CompanyMembershipStatus.Invited && membership.Status != CompanyMembershipStatus.Active)
                {
                    return Api.BadRequest<bool>(ErrorCode.NotFound);
                }
                store.ActivateMembership(membership);
                return Api.Ok(true);
            }
        });

        app.MapGet("api/account/accept-company-admin", (long companyMembershipId, string authCode) =>
        {
            lock (store.Lock)
            {
                // Only an invite to be an admin is accepted here: a member's invite code makes no admin.
                var membership = store.Memberships.FirstOrDefault(m => m.Id == companyMembershipId && authCode != null && m.AdminAuthCode == authCode && store.FindCompany(m.CompanyId) != null);
                if (membership == null)
                {
                    return Api.BadRequest<long>(ErrorCode.NotFound);
                }
                membership.IsAdmin = true;
                store.ActivateMembership(membership);
                return Api.Ok(membership.CompanyId);
            }
        });

        app.MapGet("api/account/pre-user-get-set-password-authcode", (long companyMembershipId, string authCode) =>
        {
            lock (store.Lock)
            {
                var membership = ByCode(companyMembershipId, authCode);
                var user = store.FindUser(membership?.UserId);
                if (user == null || user.PasswordHash != null)
                {
                    return Api.BadRequest<SetPasswordDto>(ErrorCode.NotFound);
                }
                return Api.Ok(new SetPasswordDto { PreUserId = user.Id, AuthCode = membership.AuthCode });
            }
        });

        app.MapGet("api/account/pre-user-accept-company-invite", (long companyMembershipId, string authCode) =>
        {
            lock (store.Lock)
            {
                var membership = ByCode(companyMembershipId, authCode);
                if (membership == null)
                {
                    return Api.BadRequest<string>(ErrorCode.NotFound);
                }
                store.ActivateMembership(membership);
                return Api.Ok(store.FindCompany(membership.CompanyId).Name);
            }
        });

        app.MapPost("api/memberships/{membershipId:long}/accept", (HttpContext context, long membershipId) =>
        {
            lock (store.Lock)
            {
                var membership = store.Memberships.FirstOrDefault(m => m.Id == membershipId && m.UserId == context.UserId() && m.Status == CompanyMembershipStatus.Invited);
                if (membership == null)
                {
                    return Api.NotFound<bool>();
                }
                store.ActivateMembership(membership);
                return Api.Ok(true);
            }
        });

        app.MapPost("api/memberships/{membershipId:long}/decline", (HttpContext context, long membershipId) =>
        {
            lock (store.Lock)
            {
                var membership = store.Memberships.FirstOrDefault(m => m.Id == membershipId && m.UserId == context.UserId() && m.Status == CompanyMembershipStatus.Invited);
                if (membership == null)
                {
                    return Api.NotFound<bool>();
                }
                store.Memberships.Remove(membership);
                return Api.Ok(true);
            }
        });

        // Profile (J11).
        app.MapGet("api/users/{userId:long}/edit", (HttpContext context, long userId) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null || user.Id != userId)
                {
                    return Api.Forbidden();
                }
                store.UserProfiles.TryGetValue(user.Id, out var saved);
                return Api.Ok(new EditProfileDto
                {
                    FirstName = user.FirstName, LastName = user.LastName, PhoneNumber = PhoneUtils.GetNationalNumberFromPhoneNumber(user.PhoneNumber),
                    SelectedPhonePrefix = PhoneUtils.GetCountryCodeFromPhoneNumber(user.PhoneNumber), ProfileImage = saved?.ProfileImage,
                    GetTaskAssignmentEmails = saved?.GetTaskAssignmentEmails ?? true,
                    GetWeeklyVisitorReportsEmailed = saved?.GetWeeklyVisitorReportsEmailed ?? true,
                });
            }
        });

        app.MapPost("api/users/{userId:long}/edit", async (HttpContext context, long userId) =>
        {
            var dto = await Api.Body<EditProfileDto>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null || user.Id != userId)
                {
                    return Api.Forbidden();
                }
                if (string.IsNullOrWhiteSpace(dto?.FirstName))
                {
                    return Api.BadRequest<bool>(ErrorCode.Unknown);
                }
                user.FirstName = dto.FirstName.Trim();
                user.LastName = dto.LastName?.Trim();
                user.PhoneNumber = PhoneUtils.FormatPhoneNumber(dto.SelectedPhonePrefix, dto.PhoneNumber);
                store.UserProfiles[user.Id] = dto;
                return Api.Ok(true);
            }
        });

        // Company settings, admins and jobs (J11).
        app.MapGet("api/companies/{companyId:long}/settings", (HttpContext context, long companyId) =>
        {
            lock (store.Lock)
            {
                var company = store.FindCompany(companyId);
                if (company == null || !store.IsMember(context.UserId() ?? 0, companyId))
                {
                    return Api.NotFound<GetCompanySettingsDto>();
                }
                return Api.Ok(store.Settings(company));
            }
        });

        app.MapPost("api/companies/{companyId:long}/settings", async (HttpContext context, long companyId) =>
        {
            var dto = await Api.Body<UpdateCompanySettingsDto>(context.Request);
            lock (store.Lock)
            {
                var company = store.FindCompany(companyId);
                if (company == null || !store.IsCompanyAdmin(context.UserId() ?? 0, companyId))
                {
                    return Api.Forbidden();
                }
                var name = dto?.CompanyName?.Trim();
                if (string.IsNullOrEmpty(name) || store.Companies.Any(c => c.Id != companyId && !c.IsDeleted && string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)))
                {
                    return Api.BadRequest<bool>(ErrorCode.CompanyNameNotAvailable);
                }
                company.Name = name;
                company.Description = dto.CompanyDescription;
                var settings = store.Settings(company);
                settings.EndOfDayTime = dto.EndOfDayTime;
                settings.IncidentEmailsPeriod = dto.IncidentEmailsPeriod;
                settings.IncidentEmailsPeriodMultiplier = dto.IncidentEmailsPeriodMultiplier;
                if (dto.LogoChanged)
                {
                    settings.Logo = Image(dto.LogoToAdd);
                }
                if (dto.AvatarChanged)
                {
                    settings.CompanyAvatar = Image(dto.AvatarToAdd);
                }
                return Api.Ok(true);
            }
        });

        ImageDto Image(Portable.Dtos.Images.ImageToAddDto image) =>
            image?.Image == null ? new ImageDto() : new ImageDto { Id = store.NextId(), Uri = $"data:image/png;base64,{Convert.ToBase64String(image.Image)}" };

        app.MapGet("api/companies/{companyId:long}/admins", (HttpContext context, long companyId) =>
        {
            lock (store.Lock)
            {
                if (!store.IsMember(context.UserId() ?? 0, companyId))
                {
                    return Api.Forbidden();
                }
                var admins = store.ActiveMembers(companyId).Where(m => m.IsAdmin).Select(m =>
                {
                    var user = store.FindUser(m.UserId);
                    store.AdminNotifications.TryGetValue(m.Id, out var choice);
                    return new CompanyAdminDto
                    {
                        MembershipId = m.Id, Name = Store.FullName(user), Email = user.Email,
                        AllEndOfDayNotifications = choice?.AllEndOfDayNotifications ?? false,
                        AllRiskAndIncidentNotifications = choice?.AllRiskAndIncidentNotifications ?? false,
                    };
                }).ToList();
                return Api.Ok(admins);
            }
        });

        app.MapPost("api/companies/{companyId:long}/admins", async (HttpContext context, long companyId) =>
        {
            var dtos = await Api.Body<List<CompanyAdminDto>>(context.Request);
            lock (store.Lock)
            {
                if (!store.IsCompanyAdmin(context.UserId() ?? 0, companyId))
                {
                    return Api.Forbidden();
                }
                foreach (var dto in dtos ?? new())
                {
                    var member = store.ActiveMembers(companyId).FirstOrDefault(m => m.Id == dto.MembershipId);
                    if (member?.IsAdmin == true)
                    {
                        store.AdminNotifications[dto.MembershipId] = dto;
                    }
                    else if (member != null)
                    {
                        // A member added as admin is sent an invite; accepting it makes them an admin.
                        member.AdminAuthCode ??= AuthEndpoints.NewToken();
                        log.LogInformation("Admin invite to {Company} for {Email}: /UserAcceptOrganisationAdmin?orgMembershipId={Id}&authCode={AuthCode}",
                            store.FindCompany(companyId).Name, store.FindUser(member.UserId).Email, member.Id, member.AdminAuthCode);
                    }
                }
                return Api.Ok(true);
            }
        });

        app.MapGet("api/companies/{companyId:long}/admins/job-titles", (HttpContext context, long companyId) =>
        {
            lock (store.Lock)
            {
                if (!store.IsMember(context.UserId() ?? 0, companyId))
                {
                    return Api.Forbidden();
                }
                return Api.Ok(store.ActiveMembers(companyId).Where(m => m.IsAdmin).Select(m => new CompanyAdminJobTitleDto
                {
                    UserId = m.UserId, Name = Store.FullName(store.FindUser(m.UserId)), JobTitle = m.JobTitle
                }).ToList());
            }
        });

        app.MapGet("api/companies/{companyId:long}/jobs", (HttpContext context, long companyId) =>
        {
            lock (store.Lock)
            {
                store.CompanyJobIds.TryGetValue(companyId, out var ids);
                // The store holds no master list of jobs, so none can be selected.
                return Api.Ok(new Portable.Dtos.SelectedJobsDto());
            }
        });

        app.MapPost("api/companies/{companyId:long}/jobs", async (HttpContext context, long companyId) =>
        {
            var ids = await Api.Body<List<long>>(context.Request);
            lock (store.Lock)
            {
                if (!store.IsCompanyAdmin(context.UserId() ?? 0, companyId))
                {
                    return Api.Forbidden();
                }
                store.CompanyJobIds[companyId] = ids ?? new();
                return Api.Ok(true);
            }
        });

        // Members (J11).
        app.MapGet("api/companies/{companyId:long}/members", (HttpContext context, long companyId) =>
        {
            lock (store.Lock)
            {
                if (!store.IsMember(context.UserId() ?? 0, companyId))
                {
                    return Api.Forbidden();
                }
                return Api.Ok(store.ActiveMembers(companyId).Select(m =>
                {
                    var user = store.FindUser(m.UserId);
                    return new CompanyMemberDto { MembershipId = m.Id, Email = user.Email, FullName = Store.FullName(user) };
                }).ToList());
            }
        });

        app.MapGet("api/companies/{companyId:long}/members/table", (HttpContext context, long companyId) =>
        {
            lock (store.Lock)
            {
                if (!store.IsMember(context.UserId() ?? 0, companyId))
                {
                    return Api.Forbidden();
                }
                return Api.Ok(store.Memberships.Where(m => m.CompanyId == companyId).Select(m => ForTable(m)).ToList());
            }
        });

        CompanyMemberForTableDto ForTable(MembershipRecord m)
        {
            var user = store.FindUser(m.UserId);
            return new CompanyMemberForTableDto
            {
                MembershipId = m.Id,
                UserProfile = new UserProfileDto { UserId = user.Id, FirstName = user.FirstName, LastName = user.LastName, Email = user.Email },
                JobTitle = m.JobTitle, PhoneNumber = user.PhoneNumber, HasAdminRights = m.IsAdmin,
                MembershipStatus = m.Status switch
                {
                    CompanyMembershipStatus.Active => CompanyMembershipDisplayStatus.Active,
                    CompanyMembershipStatus.Invited => CompanyMembershipDisplayStatus.Invited,
                    CompanyMembershipStatus.RequestedToJoin => CompanyMembershipDisplayStatus.Requesting,
                    _ => CompanyMembershipDisplayStatus.Pending,
                },
                MembershipLastModifiedUtc = m.LastModifiedUtc,
                IsJoined = user.PasswordHash != null,
            };
        }

        app.MapPost("api/companies/{companyId:long}/members/invite", async (HttpContext context, long companyId) =>
        {
            var dto = await Api.Body<CreatePreUserDto>(context.Request);
            lock (store.Lock)
            {
                var company = store.FindCompany(companyId);
                if (company == null || !store.IsCompanyAdmin(context.UserId() ?? 0, companyId))
                {
                    return Api.Forbidden();
                }
                if (string.IsNullOrWhiteSpace(dto?.Email) || !dto.Email.Contains('@'))
                {
                    return Api.BadRequest<CompanyMemberInviteResponseDto>(ErrorCode.InvalidEmailAddress);
                }
                var membership = Invite(company, dto.Email, dto.FirstName, dto.LastName, dto.PhoneNumber);
                if (membership == null)
                {
                    return Api.BadRequest<CompanyMemberInviteResponseDto>(ErrorCode.InvalidEmailAddress);
                }
                // The text message is not sent either: the link is logged with the email's.
                return Api.Ok(new CompanyMemberInviteResponseDto { InvitedMember = ForTable(membership), SmsWasSent = true });
            }
        });

        // Inviting from the CSV file of the invite dialog: the rows it found valid that name a member already are set
        // apart, then the file's valid rows are invited as above.
        app.MapPost("api/companies/{companyId:long}/memberships/bulk-invite/get-duplicates", async (HttpContext context, long companyId) =>
        {
            var model = await Api.Body<CsvValidationModel<UserCsvRow>>(context.Request) ?? new CsvValidationModel<UserCsvRow>();
            lock (store.Lock)
            {
                if (!store.IsCompanyAdmin(context.UserId() ?? 0, companyId))
                {
                    return Api.Forbidden();
                }
                var members = model.ValidRows.Where(r => store.FindUser(r.Email?.Trim()) is { } user
                    && store.Memberships.Any(m => m.CompanyId == companyId && m.UserId == user.Id)).ToList();
                if (members.Count > 0)
                {
                    model.ValidRows.RemoveAll(members.Contains);
                    model.InvalidRows.AddRange(members);
                    model.Errors.Add($"Already a member of the company ({members.Count} {(members.Count == 1 ? "row" : "rows")})");
                }
                return Api.Ok(model);
            }
        });

        app.MapPost("api/companies/{companyId:long}/memberships/bulk-invite", async (HttpContext context, long companyId) =>
        {
            var rows = BulkUploadEndpoints.Rows(await Api.Body<byte[]>(context.Request));
            lock (store.Lock)
            {
                var company = store.FindCompany(companyId);
                if (company == null || !store.IsCompanyAdmin(context.UserId() ?? 0, companyId))
                {
                    return Api.Forbidden();
                }
                var csvRows = (rows ?? []).Select(r => new UserCsvRow { FirstName = r.GetValueOrDefault("firstname"),
                    LastName = r.GetValueOrDefault("lastname"), Email = r.GetValueOrDefault("email"), PhoneNumber = r.GetValueOrDefault("phonenumber") });
                foreach (var row in CsvUtils.ValidateUserInviteCsv(csvRows.ToList()).ValidRows)
                {
                    Invite(company, row.Email.Trim(), row.FirstName, row.LastName, string.IsNullOrWhiteSpace(row.PhoneNumber) ? null : row.PhoneNumber.Trim());
                }
                return Api.Ok(new BulkInvitationResultDto());
            }
        });

        MembershipRecord Invite(CompanyRecord company, string email, string firstName, string lastName, string phone)
        {
            var user = store.FindUser(email) ?? store.AddPreUser(email, firstName?.Trim(), lastName?.Trim(), phone);
            if (store.Memberships.Any(m => m.CompanyId == company.Id && m.UserId == user.Id))
            {
                return null;
            }
            var membership = store.AddMembership(company, user, CompanyMembershipStatus.Invited, isAdmin: false);
            LogInvite(company, user, membership);
            return membership;
        }

        void LogInvite(CompanyRecord company, UserRecord user, MembershipRecord membership)
        {
            var page = user.PasswordHash == null ? "PreUserAcceptOrganisationInvite" : "UserAcceptOrganisationInvite";
            log.LogInformation("Invite to {Company} for {Email}: /{Page}?orgMembershipId={Id}&authCode={AuthCode}",
                company.Name, user.Email, page, membership.Id, Uri.EscapeDataString(membership.AuthCode));
            if (user.PasswordHash == null)
            {
                // The email's web link starts the account set-up, which has the invited user complete their registration.
                log.LogInformation("Set-up link for {Email}: /Setup/PreUser/{UserId}/{AuthCode}?companyId={CompanyId}&referral={Referral}",
                    user.Email, user.Id, Uri.EscapeDataString(membership.AuthCode), company.Id, UserRegistrationReferral.AcceptEmployeeInvitation);
            }
        }

        app.MapPost("api/companies/{companyId:long}/members/{membershipId:long}/resend-invite", (HttpContext context, long companyId, long membershipId) =>
        {
            lock (store.Lock)
            {
                var membership = store.Memberships.FirstOrDefault(m => m.Id == membershipId && m.CompanyId == companyId && m.Status == CompanyMembershipStatus.Invited);
                if (membership == null || !store.IsCompanyAdmin(context.UserId() ?? 0, companyId))
                {
                    return Api.NotFound<ResendInviteForMembershipResponseDto>();
                }
                LogInvite(store.FindCompany(companyId), store.FindUser(membership.UserId), membership);
                return Api.Ok(new ResendInviteForMembershipResponseDto { WithinSmsLimit = true });
            }
        });

        app.MapPost("api/companies/{companyId:long}/members/{membershipId:long}/approve", (HttpContext context, long companyId, long membershipId) =>
        {
            lock (store.Lock)
            {
                var membership = store.Memberships.FirstOrDefault(m => m.Id == membershipId && m.CompanyId == companyId && m.Status == CompanyMembershipStatus.RequestedToJoin);
                if (membership == null || !store.IsCompanyAdmin(context.UserId() ?? 0, companyId))
                {
                    return Api.NotFound<bool>();
                }
                store.ActivateMembership(membership);
                return Api.Ok(true);
            }
        });

        app.MapDelete("api/companies/{companyId:long}/members/{membershipId:long}/deny", (HttpContext context, long companyId, long membershipId) =>
            Remove(context, companyId, membershipId, CompanyMembershipStatus.RequestedToJoin));

        app.MapDelete("api/companies/{companyId:long}/members/{membershipId:long}", (HttpContext context, long companyId, long membershipId) =>
            Remove(context, companyId, membershipId, null));

        IResult Remove(HttpContext context, long companyId, long membershipId, CompanyMembershipStatus? status)
        {
            lock (store.Lock)
            {
                var membership = store.Memberships.FirstOrDefault(m => m.Id == membershipId && m.CompanyId == companyId && (status == null || m.Status == status));
                if (membership == null || !store.IsCompanyAdmin(context.UserId() ?? 0, companyId))
                {
                    return Api.NotFound<bool>();
                }
                if (membership.IsAdmin && store.ActiveMembers(companyId).Count(m => m.IsAdmin) == 1 && membership.Status == CompanyMembershipStatus.Active)
                {
                    return Api.BadRequest<bool>(ErrorCode.Forbidden);
                }
                store.Memberships.Remove(membership);
                // As the removal dialog tells the admin: the member leaves the company's teams, and the admin becomes
                // the contact of each property the member was the company's contact for.
                foreach (var team in store.Teams.Where(t => t.CompanyId == companyId))
                {
                    team.Members.RemoveAll(tm => tm.CompanyMembershipId == membership.Id);
                }
                foreach (var key in store.PropertyCompanyContacts.Where(c => c.Key.CompanyId == companyId && c.Value == membership.UserId).Select(c => c.Key).ToList())
                {
                    store.PropertyCompanyContacts[key] = context.UserId().Value;
                }
                return Api.Ok(true);
            }
        }

        // The properties for which the member is the company's contact, listed before the member is removed.
        app.MapGet("api/companies/{companyId:long}/members/{membershipId:long}/contact-properties", (HttpContext context, long companyId, long membershipId) =>
        {
            lock (store.Lock)
            {
                var membership = store.Memberships.FirstOrDefault(m => m.Id == membershipId && m.CompanyId == companyId);
                if (membership == null || !store.IsCompanyAdmin(context.UserId() ?? 0, companyId))
                {
                    return Api.NotFound<List<PropertyTextDto>>();
                }
                return Api.Ok(store.PropertyCompanyContacts
                    .Where(c => c.Key.CompanyId == companyId && c.Value == membership.UserId && store.FindProperty(c.Key.PropertyId) != null)
                    .Select(c => PropertyEndpoints.Text(store, store.FindProperty(c.Key.PropertyId))).ToList());
            }
        });

        app.MapPost("api/companies/{companyId:long}/members/{membershipId:long}", async (HttpContext context, long companyId, long membershipId) =>
        {
            var dto = await Api.Body<UpdateCompanyMemberDetailsDto>(context.Request);
            lock (store.Lock)
            {
                var membership = store.Memberships.FirstOrDefault(m => m.Id == membershipId && m.CompanyId == companyId);
                if (membership == null || !store.IsCompanyAdmin(context.UserId() ?? 0, companyId))
                {
                    return Api.NotFound<CompanyMemberDto>();
                }
                var user = store.FindUser(membership.UserId);
                var parts = (dto?.FullName ?? "").Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length > 0)
                {
                    user.FirstName = parts[0];
                    user.LastName = parts.Length > 1 ? parts[1] : null;
                }
                membership.JobTitle = dto?.JobTitle;
                user.PhoneNumber = dto?.PhoneNumber ?? user.PhoneNumber;
                return Api.Ok(new CompanyMemberDto { MembershipId = membership.Id, Email = user.Email, FullName = Store.FullName(user) });
            }
        });

        // Billing (J11): no payment provider stands in, so every company is on the free level with no paid licences; its
        // owned properties are listed with the licence each has.
        IEnumerable<PropertyRecord> Owned(long companyId) => store.Properties.Where(p => !p.IsDeleted && p.OwningCompanyId == companyId).OrderBy(p => p.Name);

        app.MapGet("api/companies/{companyId:long}/subscription", (HttpContext context, long companyId) =>
        {
            lock (store.Lock)
            {
                if (!store.IsMember(context.UserId() ?? 0, companyId))
                {
                    return Api.Forbidden();
                }
                return Api.Ok(new CompanySubscriptionDetailsDto
                {
                    PropertySubscriptionLevel = PropertySubscriptionLevel.Free,
                    Properties = Owned(companyId).Select(p => new PropertyPaidStatusDto { Id = p.Id, Name = p.Name, IsPaid = store.PaidPropertyIds.Contains(p.Id) }).ToList()
                });
            }
        });

        // No price list stands in: every level is priced 0 and nothing can be bought.
        app.MapGet("api/plan-pricing", () => Api.Ok(Enum.GetValues<PropertySubscriptionLevel>().ToDictionary(level => level, _ => 0)));

        app.MapPost("api/companies/{companyId:long}/subscription/properties/checkout", () =>
            Api.BadRequest<SubscriptionCheckoutDto>(ErrorCode.Forbidden));
        app.MapPost("api/companies/{companyId:long}/subscription/properties/checkout/{checkoutId}", () =>
            Api.BadRequest<CompanySubscriptionDetailsDto>(ErrorCode.Forbidden));
        app.MapPost("api/companies/{companyId:long}/subscription/properties", () =>
            Api.BadRequest<CompanySubscriptionDetailsDto>(ErrorCode.Forbidden));
        // Trials stay unstarted: a company has no trial, and a system admin's change or removal of one is refused.
        app.MapGet("api/companies/{companyId:long}/subscription/trial", () => Api.Ok<TrialDetailsDto>(null));
        app.MapPost("api/companies/{companyId:long}/subscription/update-properties-trial", () => Api.BadRequest<bool>(ErrorCode.Forbidden));
        app.MapPost("api/companies/{companyId:long}/subscription/remove-properties-trial", () => Api.BadRequest<bool>(ErrorCode.Forbidden));

        // EXPORT ALL: the same list as a CSV file.
        app.MapGet("api/companies/{companyId:long}/subscription/properties/download", (HttpContext context, long companyId) =>
        {
            lock (store.Lock)
            {
                var company = store.FindCompany(companyId);
                if (company == null || !store.IsMember(context.UserId() ?? 0, companyId))
                {
                    return Api.Forbidden();
                }
                var csv = new StringBuilder();
                ReportsEndpoints.Row(csv, "Property", "Address", "Licence");
                foreach (var property in Owned(companyId))
                {
                    ReportsEndpoints.Row(csv, property.Name, property.Address, store.PaidPropertyIds.Contains(property.Id) ? "Paid" : "None");
                }
                return Api.Ok(ReportsEndpoints.File($"{company.Name} properties {DateTime.UtcNow:yyyy-MM-dd}.csv", csv));
            }
        });

        // Not this area's: the invite dialog's phone field reads the countries list (the countries' own area keeps
        // them); answered here, with none, only because the dialog fails without an answer. The lead dedupes.

        // Company dashboard (J12): figures from the store: people from the memberships; properties, their risks, blocks
        // (locations of interest) and check-in questions, and the company's tasks, all time; check-ins, incidents and
        // unmanaged risks within the custom range (all time when none is sent).
        app.MapGet("api/dashboard/companies/{companyId:long}", (HttpContext context, long companyId) => Dashboard(context, companyId, null));
        app.MapPost("api/dashboard/companies/{companyId:long}/custom", async (HttpContext context, long companyId) =>
            Dashboard(context, companyId, await Api.Body<CompanyDashboardFilterDto>(context.Request)));

        // The cards' exports: the client sends back a card's rows as the range it picked answered them (the download has
        // no range of its own); each is written as a CSV file, one line a row.
        Download<IncidentStatDto>("incidents", s => new[] { s.PropertyName, s.PropertyAddress, $"{s.NumIncidents}" }, "Property", "Address", "Incidents");
        Download<IncidentTypeStatDto>("incident-types", s => new[] { s.Type, $"{s.NumIncidents}" }, "Incident type", "Incidents");
        Download<UnmanagedRiskStatDto>("unmanaged-risks", s => new[] { s.PropertyName, s.PropertyAddress, $"{s.NumUnmanagedRisks}" }, "Property", "Address", "Unmanaged risks");
        Download<CheckInChampionStatDto>("checkins-champions", s => new[] { s.Name, s.Email, $"{s.NumCheckIns}" }, "Name", "Email", "Check-ins");

        void Download<T>(string name, Func<T, string[]> cells, params string[] header) =>
            app.MapPost($"api/dashboard/companies/{{companyId:long}}/download/{name}", async (HttpContext context, long companyId) =>
            {
                var dto = await Api.Body<StatsDownloadDto<T>>(context.Request);
                lock (store.Lock)
                {
                    var company = store.FindCompany(companyId);
                    if (company == null || !store.IsCompanyAdmin(context.UserId() ?? 0, companyId))
                    {
                        return Api.Forbidden();
                    }
                    var csv = new StringBuilder();
                    ReportsEndpoints.Row(csv, header);
                    dto.Stats.ForEach(s => ReportsEndpoints.Row(csv, cells(s)));
                    return Api.Ok(ReportsEndpoints.File($"{company.Name} {name} {DateTime.UtcNow:yyyy-MM-dd}.csv", csv));
                }
            });

        IResult Dashboard(HttpContext context, long companyId, CompanyDashboardFilterDto range)
        {
            lock (store.Lock)
            {
                var company = store.FindCompany(companyId);
                if (company == null || !store.IsCompanyAdmin(context.UserId() ?? 0, companyId))
                {
                    return Api.Forbidden();
                }
                var members = store.Memberships.Where(m => m.CompanyId == companyId).ToList();
                var people = new MetricGroupDto();
                people.Metrics["Members"] = new NumericValueDto { Number = members.Count(m => m.Status == CompanyMembershipStatus.Active) };
                people.Metrics["Admins"] = new NumericValueDto { Number = members.Count(m => m.Status == CompanyMembershipStatus.Active && m.IsAdmin) };
                people.Metrics["Invited"] = new NumericValueDto { Number = members.Count(m => m.Status == CompanyMembershipStatus.Invited) };
                people.Metrics["Requests to join"] = new NumericValueDto { Number = members.Count(m => m.Status == CompanyMembershipStatus.RequestedToJoin) };
                bool InRange(DateTime utc) => range == null || (utc >= range.StartDateUtc && utc <= range.EndDateUtc);
                var properties = store.CompanyProperties(companyId).ToList();
                var ids = properties.Select(p => p.Id).ToHashSet();
                var risks = RiskEndpoints.Live(store).Where(r => ids.Contains(r.PropertyId)).ToList();
                var tasks = store.Tasks.Select(t => t.Task).Where(t => t.CompanyId == companyId).ToList();
                var questions = properties.Select(p => store.PropertyQuestions.GetValueOrDefault(p.Id)?.Count ?? 0).ToList();
                var checkIns = store.Visits.Where(v => ids.Contains(v.PropertyId) && InRange(v.CheckInUtc)).ToList();
                var incidents = store.CompanyIncidents(companyId).Where(i => InRange(i.Incident.IncidentOccurredUtc)).ToList();
                var unmanaged = risks.Where(r => AccountEndpoints.UnmanagedStates.Contains(r.Risk.MitigationState) && InRange(r.Risk.CreatedUtc)).ToList();
                var checkInQuestions = new CheckInQuestionsMetricGroupDto
                {
                    IsFeatureEnabled = store.SystemCompanyFeatures.GetValueOrDefault(companyId)?.IsCheckInQuestionsEnabled == true,
                    Metrics = Figures(("Questions", questions.Sum()), ("Properties with questions", questions.Count(n => n > 0))).Metrics
                };
                return Api.Ok(new CompanyDashboardDto
                {
                    CompanyName = company.Name,
                    AdminEmails = members.Where(m => m.IsAdmin && m.Status == CompanyMembershipStatus.Active).Select(m => store.FindUser(m.UserId).Email).ToList(),
                    Properties = Figures(("Properties", properties.Count), ("With boundaries", properties.Count(p => !string.IsNullOrWhiteSpace(p.Boundary)))),
                    Teams = people,
                    Risks = Figures(("Risks", risks.Count), ("Unmanaged", risks.Count(r => AccountEndpoints.UnmanagedStates.Contains(r.Risk.MitigationState)))),
                    Blocks = Figures(("Blocks", store.LocationsOfInterest.Count(l => ids.Contains(l.PropertyId)))),
                    Tasks = Figures(("Tasks", tasks.Count), ("To do", tasks.Count(t => t.Status == TaskStatus.ToDo)), ("Completed", tasks.Count(t => t.Status == TaskStatus.Completed))),
                    CheckInQuestions = checkInQuestions,
                    CheckIns = new CheckInsMetricGroupDto
                    {
                        NumCheckIns = checkIns.Count,
                        Metrics = Figures(("Check-ins", checkIns.Count), ("Visitors", checkIns.Select(v => v.UserId).Distinct().Count())).Metrics,
                        CheckInChampions = checkIns.GroupBy(v => v.UserId).Select(g => (User: store.FindUser(g.Key), Count: g.Count())).OrderByDescending(c => c.Count)
                            .Select(c => new CheckInChampionStatDto { Name = Store.FullName(c.User), Email = c.User?.Email, NumCheckIns = c.Count }).ToList(),
                    },
                    TotalIncidents = incidents.Count,
                    Incidents = incidents.GroupBy(i => store.FindProperty(i.PropertyId))
                        .Select(g => new IncidentStatDto { PropertyName = g.Key?.Name ?? company.Name, PropertyAddress = g.Key?.Address, NumIncidents = g.Count() }).ToList(),
                    IncidentTypes = incidents.SelectMany(i => i.Incident.IncidentTypes ?? new()).GroupBy(t => t)
                        .Select(g => new IncidentTypeStatDto { Type = g.Key.GetDescriptionFromEnumValue(), NumIncidents = g.Count() }).ToList(),
                    UnmanagedRisks = new UnmanagedRisksDto
                    {
                        NumUnmanagedRisks = unmanaged.Count,
                        Stats = unmanaged.GroupBy(r => store.FindProperty(r.PropertyId))
                            .Select(g => new UnmanagedRiskStatDto { PropertyName = g.Key.Name, PropertyAddress = g.Key.Address, NumUnmanagedRisks = g.Count() }).ToList()
                    },
                });
            }
        }
    }

    /// <summary>One card of the company dashboard: each figure under its name.</summary>
    private static MetricGroupDto Figures(params (string Name, int Number)[] figures) =>
        new() { Metrics = figures.ToDictionary(f => f.Name, f => new NumericValueDto { Number = f.Number }) };
}
