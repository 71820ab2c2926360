// Stand-in back end: the system administrators' records: elevated privileges (and the roles they give),
// the status banner, countries, company details only system admins set, the trial configuration, jobs,
// the biosecurity (OSI) companies' settings, and the landing pages' email subscriptions and short links.
using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.DataEnums;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;
using Portable.Dtos.Enums.SystemMaintenance;
using Portable.Dtos.Monitor;
using Portable.Dtos.Monitor.OsiDetails;
using Portable.Dtos.SystemMaintenance.Jobs;
using Portable.Dtos.SystemMaintenance;

namespace ApiServer;

public partial class Store
{
    public StatusBannerMessageDto StatusBanner { get; set; } = new();
    public List<CountryDto> Countries { get; } = new();
    /// <summary>Country code and Chargebee id that a system admin set on a company, by company id.</summary>
    public Dictionary<long, SystemCompanyUpdateDto> SystemCompanyDetails { get; } = new();
    /// <summary>Seats, limits and features a system admin set on a company, by company id.</summary>
    public Dictionary<long, SystemCompanyFeaturesUpdateDto> SystemCompanyFeatures { get; } = new();
    public TrialConfigurationDto TrialConfiguration { get; set; } = new() { TrialLength = 14 };

    private Func<IEnumerable<SystemPropertyRow>> _systemProperties;

    /// <summary>
    /// Every property with each company connected to it (its owner, then the companies managing it), for the
    /// system pages, located at the middle of its boundary. Read from the stored properties unless set.
    /// </summary>
    public Func<IEnumerable<SystemPropertyRow>> SystemProperties
    {
        get => _systemProperties ?? PropertyRows;
        set => _systemProperties = value;
    }

    private IEnumerable<SystemPropertyRow> PropertyRows() => Properties.Where(p => !p.IsDeleted).SelectMany(p =>
    {
        var centre = BoundaryCentre(p.Boundary);
        return new[] { (p.OwningCompanyId, CompanyFarmConnectionType.Owner) }
            .Concat(p.ManagingCompanyIds.Select(c => (c, CompanyFarmConnectionType.Linked)))
            .Select(c => new SystemPropertyRow
            {
                PropertyId = p.Id, Name = p.Name, Address = p.Address, CompanyId = c.Item1, ConnectionType = c.Item2,
                Latitude = centre?.Latitude, Longitude = centre?.Longitude
            });
    });

    /// <summary>The jobs the system admins keep, which biosecurity companies pick from.</summary>
    public List<JobDto> Jobs { get; } = new();
    /// <summary>The jobs each biosecurity company picked, by company id.</summary>
    public Dictionary<long, List<long>> OsiCompanyJobIds { get; } = new();
    public Dictionary<long, List<FormTemplateQuestionDto>> OsiFormTemplates { get; } = new();
    public Dictionary<long, OsiDetailsDto> OsiDetails { get; } = new();
    /// <summary>Properties each biosecurity company was made to monitor, by company id.</summary>
    public Dictionary<long, HashSet<long>> OsiMonitoredPropertyIds { get; } = new();
    /// <summary>Movements uploaded for each biosecurity company, by company id.</summary>
    public Dictionary<long, List<MovementUploadDto>> OsiUploadedMovements { get; } = new();

    /// <summary>The code of each user's unsubscribe link, by user and kind of email.</summary>
    public Dictionary<(long UserId, EmailSubscriptionType Type), string> EmailSubscriptionCodes { get; } = new();
    public HashSet<(long UserId, EmailSubscriptionType Type)> EmailOptOuts { get; } = new();
    /// <summary>The address each short link code leads to.</summary>
    public Dictionary<string, string> ShortUrls { get; } = new();

    /// <summary>The unsubscribe link an email of this kind to the user carries (its page is /emails/unsubscribe).</summary>
    public string UnsubscribeLink(string baseUrl, UserRecord user, EmailSubscriptionType type)
    {
        if (!EmailSubscriptionCodes.TryGetValue((user.Id, type), out var code))
        {
            code = Endpoints.AuthEndpoints.NewToken();
            EmailSubscriptionCodes[(user.Id, type)] = code;
        }
        return $"{baseUrl}/emails/unsubscribe?userId={user.Id}&authCode={code}&emailType={(int)type}";
    }

    /// <summary>A short link (/s/CODE) to the given address, for texts that carry links.</summary>
    public string ShortUrl(string baseUrl, string url)
    {
        var code = ShortUrls.FirstOrDefault(p => p.Value == url).Key;
        if (code == null)
        {
            code = Endpoints.AuthEndpoints.NewToken()[..8];
            ShortUrls[code] = url;
        }
        return $"{baseUrl}/s/{code}";
    }

    /// <summary>True when a system admin set team locator seats on the company.</summary>
    public bool HasTeamLocator(long companyId) => SystemCompanyFeatures.GetValueOrDefault(companyId)?.NumTeamLocatorSeatsPaid > 0;

    /// <summary>True when a system admin switched on company documents sharing for the company.</summary>
    public bool HasDocumentsSharing(long companyId) => SystemCompanyFeatures.GetValueOrDefault(companyId)?.IsCompanyDocumentsSharingEnabled == true;

    public int PropertyCount() => SystemProperties().Select(p => p.PropertyId).Distinct().Count();

    /// <summary>The seeded system administrator has full privileges until someone sets them.</summary>
    public static ElevatedPrivilege PrivilegeOf(UserRecord user) =>
        user.ElevatedPrivilege ?? (user.IsSystemAdmin ? ElevatedPrivilege.Full : ElevatedPrivilege.None);

    /// <summary>
    /// The roles the pages check: full privileges make a system admin (Admin: account access and the
    /// biosecurity pages; CrmServiceProvider: the background jobs dashboard the data page links to);
    /// standard privileges make support staff (Agent: account access).
    /// </summary>
    public static List<UserRoleType> Roles(UserRecord user) => PrivilegeOf(user) switch
    {
        ElevatedPrivilege.Full => new() { UserRoleType.SystemAdmin, UserRoleType.Admin, UserRoleType.CrmServiceProvider },
        ElevatedPrivilege.Standard => new() { UserRoleType.SystemSupport, UserRoleType.Agent },
        _ => new()
    };
}
