// Stand-in back end: the kiosk and check-in-link api (Kiosk/{propertyId}/{authCode}/...). Every route answers only
// for a property whose kiosk the property side set up (PUT api/Kiosk/{propertyId}/Setup or Store.SetKiosk) and
// only with that kiosk's auth code; any other pair is forbidden.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BriroBex.Portable.Common.DataEnums.Risks;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Utils;
using GeoJSON.Net.Feature;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Portable.Dtos;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Images;
using Portable.Dtos.Kiosk;
using Portable.Dtos.Monitor;
using Portable.Dtos.Properties;
using Portable.Dtos.Users;
using QRCoder;

namespace ApiServer.Endpoints;

public static class KioskEndpoints
{
    private const string Base = "api/Kiosk/{propertyId:long}/{authCode}/";

    public static void Map(WebApplication app, Store store)
    {
        // The property side's call: sets up (or updates) the kiosk of a property of a company the caller administers,
        // and answers the kiosk's settings with its url.
        app.MapPut("api/Kiosk/{propertyId:long}/Setup", async (HttpContext context, long propertyId) =>
        {
            var setup = await Api.Body<KioskSetup>(context.Request);
            lock (store.Lock)
            {
                var userId = context.UserId();
                if (userId == null || setup == null || store.FindCompany(setup.CompanyId) == null || !store.IsCompanyAdmin(userId.Value, setup.CompanyId))
                {
                    return Api.Fail<KioskSettingsDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var kiosk = store.SetKiosk(propertyId, setup);
                var url = $"{context.Request.Scheme}://{context.Request.Host}/kiosk/{propertyId}/{kiosk.AuthCode}";
                return Api.Ok(new KioskSettingsDto
                {
                    IsQrCheckInEnabled = setup.IsQrCheckInEnabled, IsNotifyHostEnabledForKiosk = setup.IsNotifyHostEnabled,
                    KioskUrl = url, KioskShortUrl = store.ShortUrl($"{context.Request.Scheme}://{context.Request.Host}", url)
                });
            }
        });

        // The phone inputs read the countries that a system admin keeps in data management.
        app.MapGet("api/" + ApiRoutes.Countries.GetCountries(), () => { lock (store.Lock) { return Api.Ok(store.Countries.ToList()); } });

        Get(app, store, "Versions", (k, _) => Api.Ok(new KioskVersionsDto
        {
            PropertyContentLastChangedUtc = k.ContentLastChangedUtc,
            ServerAssemblyVersion = typeof(Brirobex.WebBlazor.Client.Services.Kiosk.KioskService).Assembly.GetName().Version
        }));
        Get(app, store, "PropertyName", (k, _) => Api.Ok(k.Setup.PropertyName));
        Get(app, store, "Logo", (k, _) => Api.Ok<ImageDto>(null));
        Get(app, store, "CompanyName", (k, _) => Api.Ok(store.FindCompany(k.Setup.CompanyId)?.Name));
        Get(app, store, "KioskStates", (k, _) => Api.Ok(new KioskStateFlowDto
        {
            KioskFeatureEnabled = k.Setup.KioskFeatureEnabled, WhoAreYouHereToSeeEnabled = k.Setup.IsNotifyHostEnabled
        }));
        // The QR code of the check-in link, drawn as the property tabs' QR code is, as an image source.
        Get(app, store, "CheckInQrCode", (k, c) => Api.Ok("data:image/png;base64," + Convert.ToBase64String(
            PngByteQRCodeHelper.GetQRCode(KioskSettingsEndpoints.CheckInLink(c, k), QRCodeGenerator.ECCLevel.Q, 20))));
        Get(app, store, "ShowQrCode", (k, _) => Api.Ok(k.Setup.IsQrCheckInEnabled));
        Get(app, store, "CheckInQuestions", (k, _) => Api.Ok(k.Setup.CheckInQuestions.OrderBy(q => q.OrderNum).ToList()));
        // The property's risks as its risks page loads them (the states it asks for), newest first.
        Get(app, store, "Risks", (k, _) => Api.Ok(RiskEndpoints.Live(store).Where(r => r.PropertyId == k.PropertyId &&
                r.Risk.MitigationState is RiskMitigationState.Unmitigated or RiskMitigationState.MitigationPlanned or RiskMitigationState.Mitigated)
            .OrderByDescending(r => r.Risk.CreatedUtc).Select(r => r.Risk).ToList()));
        Get(app, store, "PropertyRules", (k, _) => Api.Ok(k.Setup.Rules ?? new PropertyRulesDto { FarmId = k.PropertyId, Rules = new List<string>() }));
        Get(app, store, "Boundary", (k, _) => Api.Ok((store.FindProperty(k.PropertyId) is { } property ? PropertyEndpoints.Location(property) : null)
            ?? new PropertyLocationDto { GeoFence = new FeatureCollection() }));
        Get(app, store, "PropertyContact", (k, _) =>
        {
            var admin = store.Memberships.Where(m => m.CompanyId == k.Setup.CompanyId && m.IsAdmin && m.Status == CompanyMembershipStatus.Active)
                .Select(m => store.FindUser(m.UserId)).FirstOrDefault(u => u != null);
            return Api.Ok(admin == null ? null : new ContactDto { FirstName = admin.FirstName, LastName = admin.LastName, Email = admin.Email, PhoneNumber = admin.PhoneNumber });
        });
        Get(app, store, "Jobs", (k, _) => Api.Ok(k.Setup.Jobs));
        Get(app, store, "MonitoringCompanies", (k, _) => Api.Ok(MonitoringCompanies(store, k).Select(c => new KioskMonitoringCompanyDto
        {
            CompanyId = c.Id, OsiDetails = BiosecurityEndpoints.AppDetails(store, c), Questions = BiosecurityEndpoints.TemplateQuestions(store, c.Id),
            OsiJobs = store.Jobs.Where(j => store.OsiCompanyJobIds.GetValueOrDefault(c.Id)?.Contains(j.Id) == true).OrderBy(j => j.Name).ToList()
        }).ToList()));
        Get(app, store, "GetPropertyHosts", (k, _) => Api.Ok(Hosts(store, k)
            .Select(u => new KeyValuePair<long, string>(u.Id, $"{u.FirstName} {u.LastName}".Trim())).ToList()));
        Get(app, store, "LocationsOfInterest", (k, _) => Api.Ok(store.PropertyLocationsOfInterest(k.PropertyId).ToList()));

        Get(app, store, "PhoneNumber", (k, c) =>
        {
            var phone = PhoneUtils.FormatPhoneNumber(c.Request.Query["prefix"], c.Request.Query["number"]);
            return Api.Ok(store.Users.Where(u => !string.IsNullOrWhiteSpace(u.PhoneNumber) && u.PhoneNumber == phone)
                .Select(u => new UserDisambiguationDto
                {
                    FirstName = u.FirstName, LastName = u.LastName, EmailAddress = u.Email,
                    CompanyName = store.FindCompany(u.ActiveCompanyId)?.Name
                }).ToList());
        });
        Get(app, store, "UserForEmail", (k, c) =>
        {
            var user = store.FindUser((string)c.Request.Query["email"]);
            return Api.Ok(user == null ? null : KioskUser(store, k, user));
        });
        Get(app, store, "IsUserCheckedIn", (k, c) =>
        {
            var user = store.FindUser((string)c.Request.Query["email"]);
            return Api.Ok(user != null && store.OpenVisits(k.PropertyId).Any(v => v.UserId == user.Id));
        });
        Get(app, store, "CheckOutList", (k, _) => Api.Ok(store.OpenVisits(k.PropertyId).OrderBy(v => v.CheckInUtc)
            .Select(v => (Visit: v, User: store.FindUser(v.UserId)))
            .Select(x => new VisitingUserDto { UserId = x.Visit.UserId, FirstName = x.User?.FirstName, LastName = x.User?.LastName, OtherVisitors = x.Visit.CheckIn.NumOfOtherVisitors })
            .ToList()));
        Get(app, store, "PropertiesForSearchQuery", (k, c) => Api.Ok(PropertyEndpoints.Search(store, c.Request.Query["searchText"],
            int.TryParse(c.Request.Query["maxItems"], out var maxItems) ? maxItems : 0, bool.TryParse(c.Request.Query["includeTimeZone"], out var timeZone) && timeZone)));

        Post<CreatingKioskUserDto>(app, store, "Register", (k, c, dto) =>
        {
            if (string.IsNullOrWhiteSpace(dto?.FirstName))
            {
                return Api.BadRequest<KioskUserDto>(ErrorCode.Unknown);
            }
            if (!string.IsNullOrWhiteSpace(dto.Email) && store.FindUser(dto.Email) != null)
            {
                return Api.BadRequest<KioskUserDto>(ErrorCode.InvalidEmailAddress);
            }
            var user = new UserRecord
            {
                Id = store.NextId(), FirstName = dto.FirstName.Trim(), LastName = dto.LastName?.Trim(),
                Email = string.IsNullOrWhiteSpace(dto.Email) ? null : dto.Email.Trim(), PhoneNumber = dto.PhoneNumber
            };
            store.Users.Add(user);
            return Api.Ok(KioskUser(store, k, user));
        });
        Post<ContactDto>(app, store, "UserPhoneNumber", (k, c, dto) =>
        {
            var user = store.FindUser(dto?.Email);
            if (user == null)
            {
                return Api.NotFound<bool>();
            }
            if (string.IsNullOrWhiteSpace(user.PhoneNumber))
            {
                user.PhoneNumber = dto.PhoneNumber;
            }
            return Api.Ok(true);
        });
        Post<KioskCheckInRequestDto>(app, store, "CheckIn", (k, c, dto) =>
        {
            if (dto == null || store.FindUser(dto.UserId) == null)
            {
                return Api.BadRequest<bool>(ErrorCode.Unknown);
            }
            // A visitor checked in already is checked out of the earlier visit first.
            foreach (var open in store.OpenVisits(k.PropertyId).Where(v => v.UserId == dto.UserId).ToList())
            {
                open.CheckOutUtc = DateTime.UtcNow;
            }
            dto.CheckInAnswers ??= new List<CheckInAnswerDto>();
            store.Visits.Add(new VisitRecord
            {
                Id = store.NextId(), PropertyId = k.PropertyId, UserId = dto.UserId, CheckIn = dto, CheckInUtc = DateTime.UtcNow,
                IsCheckInLink = bool.TryParse(c.Request.Query["isCheckInLink"], out var link) && link
            });
            return Api.Ok(true);
        });
        Post<KioskInductionEventDto>(app, store, "InductionCompleted", (k, c, dto) =>
        {
            // The visitor reads the risks before checking in, so the induction is kept per visitor, not per visit.
            if (store.FindUser(dto?.UserId) == null)
            {
                return Api.BadRequest<bool>(ErrorCode.Unknown);
            }
            k.InductionsUtc[dto.UserId] = DateTime.UtcNow;
            return Api.Ok(true);
        });
        Post<List<long>>(app, store, "CheckOut", (k, c, userIds) =>
        {
            var visits = store.OpenVisits(k.PropertyId).Where(v => userIds?.Contains(v.UserId) == true).ToList();
            if (visits.Count == 0)
            {
                return Api.BadRequest<bool>(ErrorCode.Unknown);
            }
            visits.ForEach(v => v.CheckOutUtc = DateTime.UtcNow);
            return Api.Ok(true);
        });
        Post<NotifyHostRequestDto>(app, store, "NotifyHost", (k, c, dto) =>
        {
            var host = Hosts(store, k).FirstOrDefault(u => u.Id == dto?.HostUserId);
            var visit = store.OpenVisits(k.PropertyId).LastOrDefault(v => v.UserId == dto?.VisitorUserId);
            if (host == null || visit == null)
            {
                return Api.BadRequest<bool>(ErrorCode.Unknown);
            }
            visit.HostUserId = host.Id;
            var visitor = store.FindUser(visit.UserId);
            c.RequestServices.GetRequiredService<ILogger<Store>>().LogInformation("Host {Host} notified: {Visitor} has checked in at {Property}", host.Email, $"{visitor.FirstName} {visitor.LastName}", k.Setup.PropertyName);
            return Api.Ok(k.Setup.IsNotifyHostEnabled);
        });
        // A visitor's movement to the property, reported to one of its monitoring companies as a movement of the company.
        Post<KioskReportedMovementDto>(app, store, "ReportMovement", (k, c, dto) =>
        {
            var monitoring = MonitoringCompanies(store, k).FirstOrDefault(m => m.Id == dto?.MonitoringCompanyId);
            if (monitoring == null || store.FindUser(dto.KioskUserId) == null)
            {
                return Api.BadRequest<long>(ErrorCode.Unknown);
            }
            if (dto.SourcePropertyId == null && string.IsNullOrWhiteSpace(dto.SourcePropertyIndustryId))
            {
                return Api.BadRequest<long>(ErrorCode.PleaseSelectAnOption);
            }
            var movement = new MovementRecord
            {
                Id = store.NextId(), MonitoringCompanyId = monitoring.Id, ReportingCompanyId = k.Setup.CompanyId, ReportedByUserId = dto.KioskUserId,
                MovementDateUtc = dto.CreatedUtc, Movement = new ReportedMovementDto
                {
                    MonitoringCompanyId = monitoring.Id, CreatedUtc = dto.CreatedUtc, SourcePropertyId = dto.SourcePropertyId,
                    SourcePropertyIndustryId = dto.SourcePropertyIndustryId, DestinationPropertyId = k.PropertyId, Tags = dto.Tags, Notes = dto.Notes
                }
            };
            store.Movements.Add(movement);
            return Api.Ok(movement.Id);
        });
    }

    /// <summary>Who a visitor can be here to see: the members of the property's company.</summary>
    private static IEnumerable<UserRecord> Hosts(Store store, KioskRecord kiosk) =>
        store.Memberships.Where(m => m.CompanyId == kiosk.Setup.CompanyId && m.Status == CompanyMembershipStatus.Active)
            .Select(m => store.FindUser(m.UserId)).Where(u => u != null).Distinct();

    /// <summary>The OSI companies that the property's company shares with (approved), as the biosecurity area knows them.</summary>
    private static IEnumerable<CompanyRecord> MonitoringCompanies(Store store, KioskRecord kiosk) =>
        store.MonitoringCompanyIds(kiosk.Setup.CompanyId).Where(id => store.IsSharingApproved(kiosk.Setup.CompanyId, id)).Select(id => store.FindCompany(id));

    private static KioskUserDto KioskUser(Store store, KioskRecord kiosk, UserRecord user)
    {
        var visits = store.Visits.Where(v => v.PropertyId == kiosk.PropertyId && v.UserId == user.Id).OrderBy(v => v.CheckInUtc).ToList();
        var last = visits.LastOrDefault();
        var questions = kiosk.Setup.CheckInQuestions;
        return new KioskUserDto
        {
            Id = user.Id, FirstName = user.FirstName, LastName = user.LastName, Email = user.Email, PhoneNumber = user.PhoneNumber,
            LastCheckInAtPropertyUtc = last?.CheckInUtc,
            InductionLastUpdatedUtc = kiosk.InductionsUtc.TryGetValue(user.Id, out var inducted) ? inducted : null,
            RecentJobs = visits.Select(v => v.CheckIn.SelectedJob).Where(j => j != null).GroupBy(j => j.Id).Select(g => g.Last()).ToList(),
            PreviousQuestionAnswers = last?.CheckIn.CheckInAnswers.Select(a => new PreviousQuestionAnswerDto
            {
                QuestionId = a.QuestionId, SelectedOption = a.AnswerYesOrNo,
                IsNotifiableAnswer = questions.Any(q => q.Id == a.QuestionId && q.NotifyOnYesNo == a.AnswerYesOrNo)
            }).ToList() ?? new List<PreviousQuestionAnswerDto>()
        };
    }

    private static void Get(WebApplication app, Store store, string route, Func<KioskRecord, HttpContext, IResult> answer)
    {
        app.MapGet(Base + route, (HttpContext context, long propertyId, string authCode) =>
        {
            lock (store.Lock)
            {
                var kiosk = store.FindKiosk(propertyId, authCode);
                return kiosk == null ? Api.Fail<object>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden) : answer(kiosk, context);
            }
        });
    }

    private static void Post<T>(WebApplication app, Store store, string route, Func<KioskRecord, HttpContext, T, IResult> answer)
    {
        app.MapPost(Base + route, async (HttpContext context, long propertyId, string authCode) =>
        {
            var body = await Api.Body<T>(context.Request);
            lock (store.Lock)
            {
                var kiosk = store.FindKiosk(propertyId, authCode);
                return kiosk == null ? Api.Fail<object>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden) : answer(kiosk, context, body);
            }
        });
    }
}
