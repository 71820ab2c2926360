/*
 * Loads a master job list through GetJobs after the first render, marks the jobs that are already
 * selected and sorts them by name. The user can filter the list by text and jump between first
 * letters. Each checkbox change, or an unselect-all, sends the ids of all selected jobs to OnSave.
 * _allJobs holds the full list and _jobs holds the filtered view, and both are regrouped so the
 * first job under each initial letter is known.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Models.Jobs;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebShared.Enums;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Components.Jobs;

public partial class JobsCheckList
{
    [Parameter] public Func<IEnumerable<long>, Task> OnSave { get; set; }
    [Parameter] public Func<Task<SelectedJobsDto>> GetJobs { get; set; }
    [Parameter] public RenderFragment HeaderContent { get; set; }
    [Parameter] public EventCallback<bool> SelectionChanged { get; set; }
    [Parameter] public string Class { get; set; }
    [Inject] private IJSRuntime Js { get; set; }

    private bool _isJumpToOpen;
    private List<SelectableJob> _jobs = new();
    private List<SelectableJob> _allJobs = new();
    private List<SelectableJob> _leadingJobs = new();
    private List<char> _leadingLetters = new();
    private bool _hasLoaded;
    private string _searchText;
    private const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

    private PageScrollInteropWrapper _pageScroll;

    private string SearchText
    {
        get => _searchText;
        set
        {
            _searchText = value;
            // Every assignment refilters at once, so binding the search box updates the list as
            // the user types.
            FilterJobs(_searchText);
        }
    }

    /// <summary>
    /// This reads _allJobs rather than the filtered _jobs, so selections hidden by a search are
    /// still saved.
    /// </summary>
    private List<SelectableJob> SelectedJobs => _allJobs?.Where(j => j.Selected).ToList();
    private char[] AlphabetArray => Alphabet.ToCharArray();

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        _pageScroll = new(Js);
        await _pageScroll.Init();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);
        if (firstRender)
        {
            // The list is loaded only after the first render, so it is empty and _hasLoaded is
            // false until GetJobs completes.
            await UpdateList();
        }
    }

    private async Task OnCheckChanged()
    {
        await OnSave(SelectedJobs.Select(j => j.Job.Id));
        await InvokeAsync(StateHasChanged);
    }

    private async Task UnselectAll()
    {
        foreach (var job in SelectedJobs)
        {
            job.Selected = false;
        }
        await OnCheckChanged();
    }
        
    private async Task UpdateList()
    {
        var jobs = await GetJobs();
        // Selected and OriginallySelected both start from whether the job's id appears in
        // SelectedJobs.
        _jobs = jobs?.JobMasterList.Select(j => new SelectableJob
            {
                Job = j,
                Selected = jobs.SelectedJobs.Any(sj => sj.Id == j.Id),
                OriginallySelected = jobs.SelectedJobs.Any(sj => sj.Id == j.Id)
            }
        )?.OrderBy(j => j.Job.Name)?.ToList();

        GroupJobsAlphabetically();

        // Here both fields point to the same list, and later filters build new lists from it with
        // ToList.
        _allJobs = _jobs;

        _hasLoaded = true;
        await InvokeAsync(StateHasChanged);
    }

    private void FilterJobs(string searchText)
    {
        _jobs = string.IsNullOrWhiteSpace(searchText)
            ? _allJobs.ToList()
            : _allJobs.Where(j => j.Job.Name.ToLower().Contains(searchText.ToLower())).ToList();

        GroupJobsAlphabetically();

        // The setter is synchronous, so the re-render is started without being awaited.
        InvokeAsync(StateHasChanged).FireForgetSafely();
    }

    private void GroupJobsAlphabetically()
    {
        if (_jobs is null) return;
        
        // Since _jobs is sorted, First takes the earliest job for each uppercased initial, so
        // "apple" and "Anchor" share the group 'A'.
        _leadingJobs = _jobs.GroupBy(j => j.Job.Name.ToUpper()[0])
            .Select(g => g.First())
            .ToList();
        
        _leadingLetters = _leadingJobs.Select(j => j.Job.Name[0]).ToList();
        
        foreach (var job in _jobs)
        {
            // Each job that heads its letter group is flagged.
            job.IsFirstAlphabetical = _leadingJobs.Contains(job);
        }
    }

    private async Task ScrollIntoView(string elementId)
    {
       await _pageScroll.ScrollToCenter(elementId);
    }
}
