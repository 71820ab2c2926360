// Stand-in back end: the kiosk of a property and the visits made through it (kiosk and check-in link).
// The property side owns the property; it joins a kiosk to it by calling SetKiosk (or PUT api/Kiosk/{propertyId}/Setup)
// with the property's name, company and the content the kiosk shows, and reads the kiosk's auth code back from it.
using System;
using System.Collections.Generic;
using System.Linq;
using Portable.Dtos;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Kiosk;

namespace ApiServer;

public partial class Store
{
    public List<KioskRecord> Kiosks { get; } = new();
    public List<VisitRecord> Visits { get; } = new();

    /// <summary>The kiosk of the property when the auth code is its own, else null.</summary>
    public KioskRecord FindKiosk(long propertyId, string authCode) =>
        Kiosks.FirstOrDefault(k => k.PropertyId == propertyId && k.AuthCode == authCode);

    /// <summary>
    /// Creates the kiosk of a property (with a new auth code) or replaces its content, keeping the auth code.
    /// </summary>
    public KioskRecord SetKiosk(long propertyId, KioskSetup setup)
    {
        var kiosk = Kiosks.FirstOrDefault(k => k.PropertyId == propertyId);
        if (kiosk == null)
        {
            kiosk = new KioskRecord { PropertyId = propertyId, AuthCode = Endpoints.AuthEndpoints.NewToken() };
            Kiosks.Add(kiosk);
        }
        kiosk.Setup = setup;
        kiosk.ContentLastChangedUtc = DateTime.UtcNow;
        return kiosk;
    }

    /// <summary>The visits at the property that have not been checked out.</summary>
    public IEnumerable<VisitRecord> OpenVisits(long propertyId) =>
        Visits.Where(v => v.PropertyId == propertyId && v.CheckOutUtc == null);
}

/// <summary>What the property side gives the kiosk to show.</summary>
public class KioskSetup
{
    public string PropertyName { get; set; }
    public long CompanyId { get; set; }
    public bool KioskFeatureEnabled { get; set; }
    public bool IsQrCheckInEnabled { get; set; }
    public bool IsNotifyHostEnabled { get; set; }
    public List<CheckInQuestionDto> CheckInQuestions { get; set; } = new();
    public PropertyRulesDto Rules { get; set; }
    public List<JobDto> Jobs { get; set; } = new();
}

public class KioskRecord
{
    public long PropertyId { get; set; }
    public string AuthCode { get; set; }
    public KioskSetup Setup { get; set; }
    public DateTime ContentLastChangedUtc { get; set; }
    /// <summary>When each visitor (by user id) last completed the induction on this kiosk's risks.</summary>
    public Dictionary<long, DateTime> InductionsUtc { get; } = new();
}

public class VisitRecord
{
    public long Id { get; set; }
    public long PropertyId { get; set; }
    public long UserId { get; set; }
    public bool IsCheckInLink { get; set; }
    public KioskCheckInRequestDto CheckIn { get; set; }
    public DateTime CheckInUtc { get; set; }
    public DateTime? CheckOutUtc { get; set; }
    public long? HostUserId { get; set; }
}
