/*
 * Holds the injected user, incident and property services, the incident model and incident list
 * received as parameters, and the option lists the incident form offers. Each option list is built
 * once per component instance from an enum's values, with its placeholder value filtered out. A
 * private enum puts review stages and archiving into one set of values.
 */
using AngleSharp.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using BriroBex.Portable.Common.Enums.Incidents;
using Portable.Dtos;
using Portable.Dtos.Documents;
using System.Collections.Immutable;
using System.Diagnostics.Metrics;
using System.Net.Mail;
using System.Web;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Models.Incidents;
using Brirobex.WebBlazor.Components.Models.Properties.Incidents;
using Brirobex.WebBlazor.Components.Models.Risks;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Incidents;
using Portable.Dtos.Properties;
using Portable.Dtos.User;
using MudBlazor;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;
using Color = MudBlazor.Color;
using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Components.Incidents;

public partial class IncidentForm : ComponentBase
{
    [Inject]
    private IUserService UserService { get; set; } = null!;
    
    [Inject]
    private IIncidentService IncidentService { get; set; } = null!;
    
    [Inject]
    private IPropertyService PropertyService { get; set; } = null!;
    
    /// <summary>
    /// Defaults to a new model, so the form has an object to bind to before a parent supplies one.
    /// </summary>
    [Parameter]
    public IncidentModel Incident { get; set; } = new();
    
    [Parameter]
    public List<IncidentListDto> Incidents { get; set; } = new();


    /// <summary>
    /// Every defined factor except Unknown, so the placeholder value is never offered as a choice.
    /// </summary>
    private List<IncidentContributingFactor> _contributingFactorOptions = Enum.GetValues<IncidentContributingFactor>()
        .Where(f => f != IncidentContributingFactor.Unknown).ToList();
    private List<IncidentManagerDto> _selectableOwners = new();
    /// <summary>
    /// The initial count of 1 lets only one caller hold the semaphore at a time.
    /// </summary>
    private SemaphoreSlim _initLock = new(1);
    
    // A bit complicated, but I'm trying to ultimately display these enums in a nicer order than their numbering
    private List<IncidentInjuryType> _injuryTypesWithoutMultiple = IncidentInjuryTypes.OrderByAlpha().Where(e => e != IncidentInjuryType.All).ToList();
    /// <summary>
    /// Same alphabetical ordering as the list above, but this list keeps All.
    /// </summary>
    private List<IncidentInjuryType> _injuryTypesWithMultiple = IncidentInjuryTypes.OrderByAlpha().ToList();
    
    /// <summary>
    /// None is dropped, so only real severities appear as options.
    /// </summary>
    private List<InjurySeverity> _injurySeverities =
        Enum.GetValues<InjurySeverity>().Where(e => e != InjurySeverity.None).ToList();

    private List<IncidentDamageSeverityOrTheft> _damageSeverityOrTheftOptions = Enum.GetValues<IncidentDamageSeverityOrTheft>()
        .Where(e => e != IncidentDamageSeverityOrTheft.Unknown).ToList();
    
    private List<IncidentEmploymentStatus> _employmentStatuses =
        Enum.GetValues<IncidentEmploymentStatus>().Where(e => e != IncidentEmploymentStatus.Unknown).ToList();
    
    private List<IncidentHoursAtWorkType> _hoursAtWorkTypes =
        Enum.GetValues<IncidentHoursAtWorkType>().Where(e => e != IncidentHoursAtWorkType.Unknown).ToList();
    
    /// <summary>
    /// The explicit values 0 to 3 place Archived after the three review stages in a single ordered
    /// set.
    /// </summary>
    private enum StatusOrArchived
    {
        Unreviewed = 0,
        Reviewing = 1,
        Closed = 2,
        Archived = 3
    }
}
