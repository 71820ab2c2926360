/*
 * Backs a Blazor settings tab that loads one company's settings and admin list, lets the user edit
 * them, and posts both back together. Initialisation resolves the company id and calls GetData,
 * which copies server values into backing fields so that loading does not mark the tab as changed.
 * Edits go through property setters that raise _changesMade and keep linked fields in step, such
 * as the end-of-day time and its active flag. Save validates, posts settings and admins
 * concurrently, and clears the changed flag only when both posts succeed. Cancel discards edits by
 * reloading from the server.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Models;
using BriroBex.Portable.Common.DataEnums.Tasks;
using BriroBex.Portable.Common.Extensions;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.Images;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Client.Pages.Companies;

public partial class CompanySettingsTab
{
    private const string MaxWidth = "900px";
    private const int MaxImageSize = 512;
    private const int MaxImages = 1;

    [Parameter]
    public long? CompanyId { get; set; }

    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IUserService UserService { get; set; } = null!;
    [Inject] private ICompanyService CompanyService { get; set; } = null!;

    private bool _addAdminDialogVisible;
    private bool _changesMade;

    private UserInfoDto? _loggedInUser;
    private StandardForm? _form;

    private GetCompanySettingsDto? _originalSettings;

    private bool _isSaving;
    private bool _isLoading;
    /// <summary>
    /// Starts true so PageLoading stays true until the first OnInitializedAsync pass has finished
    /// loading.
    /// </summary>
    private bool _initialising = true;

    private bool _isEndOfDayNotificationsFeatureEnabled;
    private bool _isEndOfDayNotificationsActive;
    /// <summary>
    /// This default survives only when no company id is available, because GetData otherwise
    /// overwrites it with the server value.
    /// </summary>
    private TimeSpan? _endOfDayTime = new TimeSpan(0, 45, 0);

    private bool _areIncidentEmailsEnabled;

    private bool PageLoading => _isLoading || _isSaving || _initialising;

    private bool AreIncidentEmailsEnabled
    {
        get => _areIncidentEmailsEnabled;
        set
        {
            if (value != _areIncidentEmailsEnabled)
            {
                _changesMade = true;
            }

            _areIncidentEmailsEnabled = value;

            // Turning emails on while the period is Never switches it to Weekly, so enabling the
            // feature never leaves the period on the "Select" placeholder.
            if (_areIncidentEmailsEnabled && IncidentEmailsPeriod == TaskRecurrencePeriod.Never)
            {
                IncidentEmailsPeriod = TaskRecurrencePeriod.Weekly;
            }
        }
    }

    private string? _companyName;

    private string? CompanyName
    {
        get => _companyName;
        set
        {
            if (value != _companyName)
            {
                _changesMade = true;
            }

            _companyName = value;
        }
    }

    private string? _companyDescription;

    private string? CompanyDescription
    {
        get => _companyDescription;
        set
        {
            if (value != _companyDescription)
            {
                _changesMade = true;
            }

            _companyDescription = value;
        }
    }

    private bool EndOfDayNotificationsActive
    {
        get => _isEndOfDayNotificationsActive;
        set
        {
            if (value != _isEndOfDayNotificationsActive)
            {
                _changesMade = true;
            }

            _isEndOfDayNotificationsActive = value;

            // Switching off clears the time, so switching back on leaves the time null until one
            // is picked, and Save rejects that state.
            if (!value)
            {
                _endOfDayTime = null;
            }
        }
    }

    private TimeSpan? EndOfDayTime
    {
        get => _endOfDayTime;
        set
        {
            if (value != _endOfDayTime)
            {
                _changesMade = true;
            }

            _endOfDayTime = value;
            // The active flag follows the time: picking a time activates notifications and
            // clearing it deactivates them.
            _isEndOfDayNotificationsActive = value != null;
        }
    }

    private IList<ImageDto> Logo { get; set; } = new List<ImageDto>();

    private IList<ImageDto> CompanyAvatar { get; set; } = new List<ImageDto>();

    private TaskRecurrencePeriod _incidentEmailsPeriod;

    private TaskRecurrencePeriod IncidentEmailsPeriod
    {
        get => _incidentEmailsPeriod;
        set
        {
            if (value != _incidentEmailsPeriod)
            {
                _changesMade = true;
            }

            _incidentEmailsPeriod = value;
        }
    }

    private int _incidentEmailsPeriodMultiplier;

    private int IncidentEmailsPeriodMultiplier
    {
        get => _incidentEmailsPeriodMultiplier;
        set
        {
            if (value != _incidentEmailsPeriodMultiplier)
            {
                _changesMade = true;
            }

            _incidentEmailsPeriodMultiplier = value;
        }
    }

    private List<CompanyAdminDto> _admins = [];

    private string? _adminSearchText;

    protected override async Task OnInitializedAsync()
    {
        _loggedInUser = await UserService.GetLoggedInUserAsync();
        
        // An explicit CompanyId parameter wins, and the user's active company is used only when
        // none was passed. If both are null, GetData returns without loading.
        if (CompanyId == null)
        {
            if (_loggedInUser.ActiveCompanyId != null)
            {
                CompanyId = _loggedInUser.ActiveCompanyId;
            }
        }

        await GetData();

        _initialising = false;

    }

    private string? _periodMultiplierErrorText;
    private bool _isOsiCompany;

    private string RecurrencePeriodToString(TaskRecurrencePeriod period)
    {
        // Never maps to the "Select" label, acting as the unselected option. Any other value
        // outside these four throws.
        return period switch
        {
            TaskRecurrencePeriod.Never => Resource.Select,
            TaskRecurrencePeriod.Monthly => Resource.Month,
            TaskRecurrencePeriod.Weekly => Resource.Week,
            TaskRecurrencePeriod.Daily => Resource.Day,
            _ => throw new ArgumentOutOfRangeException(nameof(period), period, null)
        };
    }

    private int MaxValueForPeriod(TaskRecurrencePeriod period)
    {
        // Upper bound for the multiplier per unit: 12 months, 52 weeks and 365 days each span
        // about a year. Never allows 0.
        return period switch
        {
            TaskRecurrencePeriod.Never => 0,
            TaskRecurrencePeriod.Monthly => 12,
            TaskRecurrencePeriod.Weekly => 52,
            TaskRecurrencePeriod.Daily => 365,
            _ => throw new ArgumentOutOfRangeException(nameof(period), period, null)
        };
    }

    private void AddAdmin()
    {
        _addAdminDialogVisible = true;
    }

    private async Task Save()
    {
        if (!_form!.CanSave)
        {
            return;
        }

        // Checked before the OSI reset below, so an active flag with no time is reported to the
        // user rather than silently cleared.
        if (EndOfDayNotificationsActive && EndOfDayTime is null)
        {
            Snackbar.Add(Resource.SelectTime, Severity.Error);
            return;
        }

        if (CompanyId is null)
        {
            return;
        }

        if (!EndOfDayNotificationsActive || _isOsiCompany)
        {
            // Goes through the setter, which also sets the active flag to false.
            EndOfDayTime = null;
        }

        _isSaving = true;

        // Change is detected by comparing the original Uri with the first list entry. For example,
        // if the original logo Uri is "a" and DeleteLogoImage empties the list, null differs from
        // "a", so LogoChanged is true and an empty ImageToAddDto is sent.
        var logoChanged = _originalSettings?.Logo.Uri != Logo.FirstOrDefault()?.Uri;
        var logo = Logo.FirstOrDefault();

        var avatarChanged = _originalSettings?.CompanyAvatar.Uri != CompanyAvatar.FirstOrDefault()?.Uri;
        var avatar = CompanyAvatar.FirstOrDefault();

        // The image is converted only when it is present and changed. Otherwise an empty
        // ImageToAddDto fills the slot.
        var companySettingsPost = CompanyService.PostCompanySettings(CompanyId.Value, new UpdateCompanySettingsDto
        {
            CompanyName = CompanyName!,
            CompanyDescription = CompanyDescription,
            EndOfDayTime = EndOfDayTime,
            LogoChanged = logoChanged,
            LogoToAdd = logo == null || !logoChanged ? new ImageToAddDto() : await logo.ToImageToAddDto(),
            AvatarChanged = avatarChanged,
            AvatarToAdd = avatar == null || !avatarChanged ? new ImageToAddDto() : await avatar.ToImageToAddDto(),
            IncidentEmailsPeriod = AreIncidentEmailsEnabled ? IncidentEmailsPeriod : TaskRecurrencePeriod.Never,
            IncidentEmailsPeriodMultiplier = IncidentEmailsPeriodMultiplier
        });

        // Started before either task is awaited, so both requests run concurrently.
        var companyAdminsPost = CompanyService.PostCompanyAdmins(CompanyId.Value, _admins);

        var results = await Task.WhenAll(companySettingsPost, companyAdminsPost);

        // If either post returns false, _changesMade stays true and no success message is shown.
        if (results.All(t => t))
        {
            _changesMade = false;
            Snackbar.Add(Resource.Saved, Severity.Success);
            CompanyService.SendCompanySettingsChanged();
        }

        _isSaving = false;
    }

    private async Task Cancel()
    {
        // GetData already clears the flag. This line also covers the case where CompanyId is null
        // and GetData returns early.
        await GetData();
        _changesMade = false;
    }

    private async Task GetData()
    {
        if (CompanyId == null)
        {
            return;
        }

        _isLoading = true;

        // Both requests are started before the first await, so they run concurrently.
        var adminsDtosTask = CompanyService.GetCompanyAdmins(CompanyId.Value);
        var settingsDtoTask = CompanyService.GetCompanySettings(CompanyId.Value);

        var adminsDtos = await adminsDtosTask;
        var settings = await settingsDtoTask;

        _originalSettings = settings;
        _isOsiCompany = settings.IsOsiCompany;

        _admins = adminsDtos;
        // Backing fields are written directly so the setters do not mark the tab as changed.
        _companyName = settings.CompanyName;
        _companyDescription = settings.CompanyDescription;
        _isEndOfDayNotificationsFeatureEnabled = settings.IsEndOfDayNotificationsFeatureEnabled;
        _isEndOfDayNotificationsActive = settings.EndOfDayTime != null;
        _endOfDayTime = settings.EndOfDayTime;
        _areIncidentEmailsEnabled = settings.IncidentEmailsPeriod != TaskRecurrencePeriod.Never;
        // These two go through setters that may raise _changesMade. The reset at the end of this
        // method undoes that.
        IncidentEmailsPeriod = settings.IncidentEmailsPeriod;
        // A stored multiplier of zero or less is shown as 1.
        IncidentEmailsPeriodMultiplier = settings.IncidentEmailsPeriodMultiplier > 0
            ? settings.IncidentEmailsPeriodMultiplier
            : 1;

        // Fresh lists replace any images added or deleted before the reload.
        Logo = new List<ImageDto>();
        CompanyAvatar = new List<ImageDto>();

        // A blank or whitespace Uri means the company has no image of that kind.
        if (!settings.Logo.Uri.IsNullOrWhitespace())
        {
            Logo.Add(settings.Logo);
        }

        if (!settings.CompanyAvatar.Uri.IsNullOrWhitespace())
        {
            CompanyAvatar.Add(settings.CompanyAvatar);
        }

        _changesMade = false;
        _isLoading = false;
    }

    private void DeleteLogoImage(int imageIndex)
    {
        // Only the upper bound is checked. The re-render is marshalled through InvokeAsync.
        if (imageIndex < Logo.Count)
        {
            Logo.RemoveAt(imageIndex);
            _changesMade = true;
            InvokeAsync(StateHasChanged);
        }
    }

    private void DeleteAvatarImage(int imageIndex)
    {
        if (imageIndex < CompanyAvatar.Count)
        {
            CompanyAvatar.RemoveAt(imageIndex);
            _changesMade = true;
            InvokeAsync(StateHasChanged);
        }
    }

    private void ConfirmAddAdmin(CompanyMemberDto memberToPromote)
    {
        // Promoted admins start with both notification flags off.
        var newAdmin = new CompanyAdminDto
        {
            MembershipId = memberToPromote.MembershipId,
            Name = memberToPromote.FullName,
            Email = memberToPromote.Email,
            AllRiskAndIncidentNotifications = false,
            AllEndOfDayNotifications = false
        };

        // A member whose MembershipId is already in the list is ignored, so promoting an existing
        // admin changes nothing.
        if (_admins.Any(dto => dto.MembershipId == newAdmin.MembershipId))
        {
            return;
        }

        _admins.Add(newAdmin);
        _changesMade = true;
    }

    private void RemoveAdmin(CompanyAdminDto adminToDemote)
    {
        // Set even when the admin is not in the list.
        _changesMade = true;
        _admins.Remove(adminToDemote);
    }

    private bool Filter(CompanyAdminDto admin)
    {
        // A blank search shows every admin. Otherwise an admin is kept when either the name or the
        // email matches.
        if (string.IsNullOrWhiteSpace(_adminSearchText))
        {
            return true;
        }

        return admin.Name.MatchesFilter(_adminSearchText) ||
               admin.Email.MatchesFilter(_adminSearchText);
    }
}
