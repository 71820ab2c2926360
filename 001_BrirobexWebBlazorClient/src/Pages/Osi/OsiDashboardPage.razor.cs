/*
 * Shows the dashboard for a user whose active company is OSI. The page holds a From/To date range,
 * three InfoCards that act as toggles, and three tile components whose references are captured
 * during rendering. After the first render it checks the logged-in user and sends anyone without
 * an active OSI company to the root. Otherwise it fetches the company logo and refreshes all three
 * tiles from the server at the same time. Changing either date through its property setter
 * reapplies the range to every tile and rerenders. Clicking a card decides which tile component is
 * shown.
 */
using MudBlazor;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Images;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Images;
using Brirobex.WebBlazor.Components.OSI;
using Brirobex.WebBlazor.Components.OSI.Dashboard;
using static Brirobex.WebBlazor.Components.OSI.Graph;
using Brirobex.WebBlazor.Components.Shared;

namespace Brirobex.WebBlazor.Client.Pages.Osi;

[Route("/Dashboard/Osi")]
public class OSIDashboardPage : ComponentBase
{
    private ImageDto Logo { get; set; }

    /// <summary>
    /// At most one of these three flags is true, because each card click clears the other two. The
    /// total-movements tiles start out visible.
    /// </summary>
    private bool _totalMovementsSelected = true;
    private bool _recordedMovementsSelected = false;
    private bool _propertiesSelected = false;

    /// <summary>
    /// These are null until the first render assigns them through reference capture, which is why
    /// the render code reads them with ?. and loading waits for OnAfterRenderAsync.
    /// </summary>
    private ConnectionsTiles _connectionsTiles;
    private QuestionsTiles _questionsTiles;
    private PropertiesTiles _propertiesTiles;

    /// <summary>
    /// The default range runs from one month ago to today, fixed when the component is created.
    /// </summary>
    private DateTime? _startDate = DateTime.Today.AddMonths(-1);

    private DateTime? StartDate
    {
        get => _startDate;
        // Equal values return early, so setting the same date again does not trigger a tile update
        // or rerender.
        set
        {
            if (value == _startDate)
                return;

            _startDate = value;
            UpdateCounts();
        }
    }

    private DateTime? _endDate = DateTime.Today;

    private DateTime? EndDate
    {
        get => _endDate;
        set
        {
            if (value == _endDate)
                return;

            _endDate = value;
            UpdateCounts();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.Dashboard);
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "pa-6");

        builder.OpenComponent<MudText>(4);
        builder.AddComponentParameter(5, "Typo", Typo.h4);
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(content => content.AddContent(7, Resource.Dashboard)));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(8);
        builder.AddComponentParameter(9, "Typo", Typo.body1);
        builder.AddComponentParameter(10, "ChildContent", (RenderFragment)(content => content.AddContent(11, Resource.YourCurrentBiosecuritySummaryAndActivity)));
        builder.CloseComponent();

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "mb-6 mt-2 top-container");

        builder.OpenElement(14, "div");
        if (!string.IsNullOrEmpty(Logo?.Uri))
        {
            builder.OpenComponent<ShortImage>(15);
            builder.AddComponentParameter(16, "ImageSource", Logo?.Uri);
            builder.AddComponentParameter(17, "Height", "80px");
            builder.CloseComponent();
        }
        builder.CloseElement();

        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "date-container");
        builder.AddAttribute(20, "style", "max-width: 500px;");

        // The latest allowed start is the earlier of today and the chosen end, minus 7 days. For
        // example, with today 20 Mar and end 10 Mar, startMaxDate is 10 Mar and the From picker
        // allows nothing after 3 Mar, which keeps the range at least a week long.
        var today = DateTime.Now.Date;
        var latestEnd = EndDate ?? today;
        var startMaxDate = today > latestEnd ? latestEnd : today;

        builder.OpenComponent<MudDatePicker>(21);
        builder.AddComponentParameter(22, "Label", "From");
        builder.AddComponentParameter(23, "MaxDate", (DateTime?)startMaxDate.AddDays(-7));
        builder.AddComponentParameter(24, "Class", "ml-4");
        builder.AddComponentParameter(25, "DateFormat", "dd MMM yyyy");
        builder.AddComponentParameter(26, "Date", StartDate);
        // The picker writes through the StartDate setter, so a change reaches UpdateCounts rather
        // than only the field.
        builder.AddComponentParameter(27, "DateChanged",
            EventCallback.Factory.Create<DateTime?>(this, value => StartDate = value));
        builder.CloseComponent();

        builder.OpenComponent<MudDatePicker>(28);
        builder.AddComponentParameter(29, "Label", "To");
        // This mirrors the From limit: the end must be at least 7 days after the start. With no
        // start, the lower bound is DateTime.MinValue plus 7 days, which is effectively no limit.
        builder.AddComponentParameter(30, "MinDate", (DateTime?)(StartDate ?? DateTime.MinValue).AddDays(7));
        builder.AddComponentParameter(31, "MaxDate", (DateTime?)DateTime.Now.Date);
        builder.AddComponentParameter(32, "Class", "ml-4");
        builder.AddComponentParameter(33, "DateFormat", "dd MMM yyyy");
        builder.AddComponentParameter(34, "Date", EndDate);
        builder.AddComponentParameter(35, "DateChanged",
            EventCallback.Factory.Create<DateTime?>(this, value => EndDate = value));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(36, "div");
        builder.AddAttribute(37, "class", "d-flex flex-wrap gap-4 mb-4");

        builder.OpenComponent<InfoCard>(38);
        builder.AddComponentParameter(39, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, TotalMovementsCardClicked));
        builder.AddComponentParameter(40, "Selected", _totalMovementsSelected);
        builder.AddComponentParameter(41, "Name", Resource.TotalMovements);
        // An empty Series stands in until the tiles are captured and loaded.
        builder.AddComponentParameter(42, "Series", _connectionsTiles?.TotalConnectionsSeries ?? new Series());
        builder.AddComponentParameter(43, "PeriodStateDate", StartDate ?? DateTime.Now.AddMonths(-1));
        builder.AddComponentParameter(44, "PeriodEndDate", EndDate ?? DateTime.Now);
        builder.CloseComponent();

        builder.OpenComponent<InfoCard>(45);
        builder.AddComponentParameter(46, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RecordedMovementsCardClicked));
        builder.AddComponentParameter(47, "Selected", _recordedMovementsSelected);
        builder.AddComponentParameter(48, "Series", _questionsTiles?.RecordedMovementsSeries ?? new Series());
        builder.AddComponentParameter(49, "PeriodStateDate", StartDate ?? DateTime.Now.AddMonths(-1));
        builder.AddComponentParameter(50, "PeriodEndDate", EndDate ?? DateTime.Now);
        builder.CloseComponent();

        builder.OpenComponent<InfoCard>(51);
        builder.AddComponentParameter(52, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, PropertiesCardClicked));
        builder.AddComponentParameter(53, "Selected", _propertiesSelected);
        builder.AddComponentParameter(54, "Series", _propertiesTiles?.RecordingEnabledPropertiesSeries ?? new Series());
        // Only this card sets CountType to Latest; the other two keep the InfoCard default.
        builder.AddComponentParameter(55, "CountType", InfoCard.CountTypeEnum.Latest);
        builder.AddComponentParameter(56, "PeriodStateDate", StartDate ?? DateTime.Now.AddMonths(-1));
        builder.AddComponentParameter(57, "PeriodEndDate", EndDate ?? DateTime.Now);
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenComponent<ConnectionsTiles>(58);
        builder.AddComponentParameter(59, "Show", _totalMovementsSelected);
        // This capture fills _connectionsTiles, which the cards above and RefreshDataAndUpdate
        // read.
        builder.AddComponentReferenceCapture(60, value => _connectionsTiles = (ConnectionsTiles)value);
        builder.CloseComponent();

        builder.OpenComponent<QuestionsTiles>(61);
        builder.AddComponentParameter(62, "Show", _recordedMovementsSelected);
        builder.AddComponentReferenceCapture(63, value => _questionsTiles = (QuestionsTiles)value);
        builder.CloseComponent();

        builder.OpenComponent<PropertiesTiles>(64);
        builder.AddComponentParameter(65, "Show", _propertiesSelected);
        builder.AddComponentReferenceCapture(66, value => _propertiesTiles = (PropertiesTiles)value);
        builder.CloseComponent();

        // A spacer is added only when every card is deselected and so no tile component is shown.
        if (!_totalMovementsSelected && !_recordedMovementsSelected && !_propertiesSelected)
            builder.AddMarkupContent(67, "<div class=\"bottom-spacer\"></div>");

        builder.CloseElement();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Loading runs once, after the first render, because only then are the tile references
        // set.
        if (firstRender)
            await RefreshDataAndUpdate();
    }

    private async Task RefreshDataAndUpdate()
    {
        var user = await UserService.GetLoggedInUserAsync(false);

        // A user without an OSI active company or without an active company id is redirected to
        // the root and nothing is loaded.
        if (!user.IsActiveCompanyOsi || !user.ActiveCompanyId.HasValue)
        {
            NavigationManager.NavigateTo("/", false, false);
            return;
        }

        // The check above ensures ActiveCompanyId has a value here.
        var logoTask = CompanyService.GetCompanyLogo(user.ActiveCompanyId!.Value);
        
        // The logo request and all three tile refreshes are started before any await, so they run
        // at the same time. Each refresh captures the dates as they are at this moment.
        var connectionCountsTask = RefreshDataFromServerAndUpdate(_connectionsTiles, StartDate,
            EndDate);
        var questionsTask = RefreshDataFromServerAndUpdate(_questionsTiles, StartDate, EndDate);
        var propertiesTask = RefreshDataFromServerAndUpdate(_propertiesTiles, StartDate, EndDate);

        // No StateHasChanged follows the logo assignment; the logo appears on a rerender requested
        // by a tile refresh or triggered by a later event.
        Logo = await logoTask;

        await connectionCountsTask;
        await questionsTask;
        await propertiesTask;
    }

    private async Task RefreshDataFromServerAndUpdate(IDashboardTiles tiles,
        DateTime? requestedStartDate, DateTime? requestedEndDate)
    {
        // Loaded is cleared before the server call. The date range is applied only when both dates
        // are set, so a null date leaves the freshly fetched data unfiltered by this page.
        tiles.Loaded = false;
        await tiles.RefreshDataFromServer();

        if (requestedStartDate.HasValue && requestedEndDate.HasValue)
            tiles.UpdateData(requestedStartDate.Value, requestedEndDate.Value);

        // InvokeAsync runs StateHasChanged on the renderer's synchronization context, because this
        // method resumes after awaits.
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// This pushes the range into every tile without calling RefreshDataFromServer.
    /// </summary>
    private void UpdateData(DateTime startDate, DateTime endDate)
    {
        _questionsTiles.UpdateData(startDate, endDate);
        _propertiesTiles.UpdateData(startDate, endDate);
        _connectionsTiles.UpdateData(startDate, endDate);
    }

    /// <summary>
    /// The clicked card's flag is toggled and the others are cleared, so clicking the selected card
    /// again hides all tiles.
    /// </summary>
    private void TotalMovementsCardClicked(MouseEventArgs args)
    {
        _recordedMovementsSelected = false;
        _propertiesSelected = false;
        _totalMovementsSelected = !_totalMovementsSelected;
    }
    
    private void RecordedMovementsCardClicked(MouseEventArgs args)
    {
        _totalMovementsSelected = false;
        _propertiesSelected = false;
        _recordedMovementsSelected = !_recordedMovementsSelected;
    }
    
    private void PropertiesCardClicked(MouseEventArgs args)
    {
        _totalMovementsSelected = false;
        _recordedMovementsSelected = false;
        _propertiesSelected = !_propertiesSelected;
    }
    
    /// <summary>
    /// The range is applied only when both ends are set, so clearing one date leaves the tiles
    /// showing the previous range.
    /// </summary>
    private void UpdateCounts()
    {
        if (!StartDate.HasValue || !EndDate.HasValue)
            return;

        UpdateData(StartDate.Value, EndDate.Value);
        StateHasChanged();
    }

    [Inject] private NavigationManager NavigationManager { get; set; }

    [Inject] private ICompanyService CompanyService { get; set; }
    [Inject] private IUserService UserService { get; set; }
}
