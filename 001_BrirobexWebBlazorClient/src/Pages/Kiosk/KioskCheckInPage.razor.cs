/*
 * Drives the kiosk check-in hub for one property. On initialisation it takes the current kiosk
 * user from KioskService and loads the property's contact, rules, check-in questions, risks,
 * monitoring companies and jobs, then builds an ordered job list. It renders cards for risks,
 * rules and group size, yes/no questions and a comment box inside KioskTemplate. Pressing Next
 * runs CanCheckIn and then either switches to the unexpected-answer view or calls
 * AfterAnswersHandled. AfterAnswersHandled writes the form back onto the kiosk user, runs the
 * monitored-job dialogs and checks in. Leaving for the rules or risks pages also saves the form
 * first, so OnInitializedAsync can restore it on return.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Kiosk;
using Brirobex.WebBlazor.Components.Models.Kiosk;
using Brirobex.WebBlazor.Components.Models.Users;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Brirobex.WebBlazor.Components.Templates;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using Portable.Dtos;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Kiosk;
using Portable.Dtos.Risk;
using Portable.Dtos.Users;


namespace Brirobex.WebBlazor.Client.Pages.Kiosk;


/// <summary>
/// All four routes require a long PropertyId and an AuthCode, and every content call and URL on
/// this page is built from these two values.
/// </summary>
[Layout(typeof(KioskLayout))]
[Route("/kiosk/{PropertyId:long}/{AuthCode}/checkin")]
[Route("/checkin/{PropertyId:long}/{AuthCode}/checkin")]
[Route("/Kiosk/{PropertyId:long}/{AuthCode}/CheckInQuestions")]
[Route("/CheckIn/{PropertyId:long}/{AuthCode}/CheckInQuestions")]
public class KioskCheckInPage : ComponentBase
{

  //=== File Components ===//
  private const int NumberOfSecondsBeforeRedirect = 120;
  /// <summary>
  /// How long, in milliseconds, each validation toast in CanCheckIn stays visible: 5000 ms, or five
  /// seconds.
  /// </summary>
  private const int ErrorToastDurationMilliSeconds = 5000;
  /// <summary>
  /// Set by reference capture in BuildRenderTree, so it is null until the first render.
  /// HandleMonitoredJobDialogs relies on it.
  /// </summary>
  private KioskMovementDialog _kioskMovementDialog;
  /// <summary>
  /// Captured the same way and used only by ShowGroupDialog.
  /// </summary>
  private KioskGroupDialog _kioskGroupDialog;
  /// <summary>
  /// Starts as an empty model so the render bindings such as NumOfOtherVisitors work before
  /// loading. OnInitializedAsync replaces it with KioskService.CurrentUser when there is one.
  /// </summary>
  private KioskUserModel _kioskUser = new KioskUserModel();
  /// <summary>
  /// Built from the property's questions on load. The answer buttons write into these models, and
  /// SaveFormState stores the list on the kiosk user.
  /// </summary>
  private List<QuestionAnswerModel> _questionAnswerModels = new List<QuestionAnswerModel>();
  private List<JobDto> _jobs = new List<JobDto>();
  /// <summary>
  /// Sentinel job with Id -1. It is appended last to any non-empty job list, and the Id check on
  /// add keeps it from appearing twice.
  /// </summary>
  private readonly JobDto _otherJob = new JobDto() { Id = -1, Name = "Other" };
  private PropertyRulesDto _propertyRulesDto;
  private ContactDto _propertyContact;
  private JobDto _selectedJob;
  private List<KioskMonitoringCompanyDto> _monitoringCompanies;
  /// <summary>
  /// Completed in the first OnAfterRenderAsync once the scroll interop is initialised.
  /// ScrollToCommentSection awaits it so _pageScroll is never used before it exists.
  /// </summary>
  private readonly TaskCompletionSource _pageScrollLoadedTask = new();
  /// <summary>
  /// Stays false when there is no current user, and BuildBody then renders nothing.
  /// </summary>
  private bool _hasLoaded;
  /// <summary>
  /// Drives the spinner on the footer buttons while OnNextClicked runs.
  /// </summary>
  private bool _loading;
  private bool _hasUnreadRules;
  /// <summary>
  /// Set only after validation has passed and a notifiable answer was chosen. It swaps the body for
  /// UnexpectedAnswerView, removes the back button and turns Next into a "Got it" button. Nothing
  /// on this page clears it.
  /// </summary>
  private bool _hasUnexpectedAnswers;
  private int _unreadRiskCount;
  private int _totalRiskCount;
  private int _totalRulesCount;
  /// <summary>
  /// Captured reference to the comment box. CanCheckIn calls Validate on it.
  /// </summary>
  private BrirobexInput<string> _commentInput;
  private string _comments;
  private PageScrollInteropWrapper _pageScroll;
  //=== End File Components ===//

  //=== File Parameters ===//
  [Parameter]
  public long PropertyId { get; set; }

  /// <summary>
  /// Route value passed, with PropertyId, to every content service call.
  /// </summary>
  [Parameter]
  public string AuthCode { get; set; }
  //=== End File Parameters ===//

  //=== File Bools ===//
  private bool ShowAddVisitorsButton => _kioskUser.NumOfOtherVisitors == 0;

  /// <summary>
  /// A job is required only when the list has entries. With an empty list a null selection passes.
  /// </summary>
  private bool UserNeedsToSelectAJob => _jobs.Count > 0 && _selectedJob is null;

  /// <summary>
  /// For example, 3 unread risks block Next until the risks page has set
  /// HasViewedUnreadRisksInCurrentSession for this session.
  /// </summary>
  private bool UserNeedsToViewRisks => _unreadRiskCount > 0 && !_kioskUser.HasViewedUnreadRisksInCurrentSession;

  /// <summary>
  /// _hasUnreadRules is worked out in OnInitializedAsync from the rules' modification time and the
  /// user's last check-in.
  /// </summary>
  private bool UserNeedsToViewRules => _hasUnreadRules && !_kioskUser.HasViewedRulesInCurrentSession;

  /// <summary>
  /// Disables the rules card when the property has zero rules.
  /// </summary>
  private bool PropertyHasNoRules => _totalRulesCount < 1;

  /// <summary>
  /// Disables the risks card, and is also passed to CheckInAndNavigate.
  /// </summary>
  private bool PropertyHasNoRisks => _totalRiskCount < 1;
  //=== End File Bools ===//

  //=== File Injects ===//
  [Inject]
  private IJSRuntime Js { get; set; }

  [Inject]
  private ISnackbar Snackbar { get; set; }

  /// <summary>
  /// Used only in SaveFormState, and only when the visit came through a check-in link.
  /// </summary>
  [Inject]
  private ICheckInLinkService CheckInLinkService { get; set; }

  [Inject]
  private NavigationManager NavigationManager { get; set; }

  /// <summary>
  /// Supplies all property data loaded in OnInitializedAsync and the flow state read before
  /// checking in.
  /// </summary>
  [Inject]
  private IKioskContentService KioskContentService { get; set; }

  [Inject]
  private IKioskService KioskService { get; set; }
  //=== End File Injects ===//

  //=== File Markup ===//
  protected override void BuildRenderTree(RenderTreeBuilder builder)
  {
    // Blazor diffs renders by these literal sequence numbers. They must stay unique and stable
    // within each builder method, and each nested fragment lambda starts its own numbering at 0.
    builder.OpenComponent<KioskMovementDialog>(0);
    builder.AddComponentReferenceCapture(1, dialog => _kioskMovementDialog = (KioskMovementDialog)dialog);
    builder.CloseComponent();

    builder.OpenComponent<KioskGroupDialog>(2);
    // Two-way binding: the dialog reads the visitor count, and the callback writes changes onto
    // _kioskUser. Because the callback targets this component, the page re-renders and the Group
    // card updates.
    builder.AddComponentParameter(3, "NumOfOtherVisitors", _kioskUser.NumOfOtherVisitors);
    builder.AddComponentParameter(4, "NumOfOtherVisitorsChanged", EventCallback.Factory.Create<int>(this, value => _kioskUser.NumOfOtherVisitors = value));
    builder.AddComponentReferenceCapture(5, dialog => _kioskGroupDialog = (KioskGroupDialog)dialog);
    builder.CloseComponent();

    // KioskTemplate hosts the page. Body and both footers are passed as render fragments, so they
    // are rebuilt whenever this component renders.
    builder.OpenComponent<KioskTemplate>(6);
    builder.AddComponentParameter(7, "PropertyId", PropertyId);
    builder.AddComponentParameter(8, "AuthCode", AuthCode);
    builder.AddComponentParameter(9, "FullHeight", false);
    builder.AddComponentParameter(10, "BodyClass", "pt-9");
    // Passes NumberOfSecondsBeforeRedirect (120) to the template as its auto-redirect delay.
    builder.AddComponentParameter(11, "KioskSecondsBeforeAutoRedirect", (int?)NumberOfSecondsBeforeRedirect);
    builder.AddComponentParameter(12, "Body", (RenderFragment)BuildBody);
    builder.AddComponentParameter(13, "FooterLeft", (RenderFragment)BuildFooterLeft);
    builder.AddComponentParameter(14, "FooterRight", (RenderFragment)BuildFooterRight);
    builder.CloseComponent();
  }

  private void BuildBody(RenderTreeBuilder builder)
  {
    // Renders an empty body until loading completes, including when no kiosk user exists.
    if (!_hasLoaded)
    {
      return;
    }

    // Once notifiable answers were given, only the unexpected-answer view is shown, with the
    // answers and the property contact.
    if (_hasUnexpectedAnswers)
    {
      builder.OpenElement(0, "div");
      builder.AddAttribute(1, "class", "w100 h100");
      builder.OpenComponent<UnexpectedAnswerView>(2);
      builder.AddComponentParameter(3, "QuestionAnswers", _questionAnswerModels);
      builder.AddComponentParameter(4, "Contact", _propertyContact);
      builder.CloseComponent();
      builder.CloseElement();
      return;
    }

    // The job heading, picker and divider appear only when at least one job exists.
    if (_jobs.Count > 0)
    {
      builder.OpenComponent<BrirobexText>(5);
      builder.AddComponentParameter(6, "Size", FontSize.Large);
      builder.AddComponentParameter(7, "Weight", FontWeight.SemiBold);
      builder.AddComponentParameter(8, "Style", "margin-bottom: 6px;");
      builder.AddComponentParameter(9, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.WhatAreYouUpToToday)));
      builder.CloseComponent();

      builder.OpenComponent<BrirobexSelect<JobDto>>(10);
      builder.AddComponentParameter(11, "Items", _jobs);
      // The picker shows and searches jobs by Name, including the "Other" sentinel.
      builder.AddComponentParameter(12, "ToStringFunc", (Func<JobDto, string>)(j => j.Name));
      builder.AddComponentParameter(13, "Placeholder", "Select");
      builder.AddComponentParameter(14, "Clearable", true);
      builder.AddComponentParameter(15, "Searchable", true);
      builder.AddComponentParameter(16, "SelectedItem", _selectedJob);
      // Stores the choice locally. SaveFormState later copies it onto the kiosk user.
      builder.AddComponentParameter(17, "SelectedItemChanged", EventCallback.Factory.Create<JobDto>(this, value => _selectedJob = value));
      builder.CloseComponent();

      builder.OpenComponent<MudDivider>(18);
      builder.AddComponentParameter(19, "Class", "my-5");
      builder.AddComponentParameter(20, "Style", "color: var(--gray-200);");
      builder.CloseComponent();
    }

    builder.OpenElement(21, "div");
    builder.AddAttribute(22, "class", "checkin-info-grid");

    // Risks card. Clicking it saves the form and opens the risks page, unless it is disabled
    // because the property has no risks.
    builder.OpenComponent<CheckInHubCard>(23);
    builder.AddComponentParameter(24, "HeaderIcon", "icon-alert-triangle");
    builder.AddComponentParameter(25, "HeaderText", Resource.Risks);
    builder.AddComponentParameter(26, "OnClick", EventCallback.Factory.Create(this, OnRisksClicked));
    builder.AddComponentParameter(27, "Loading", !_hasLoaded);
    // Total count with a singular or plural word, e.g. "1 Risk" or "4 Risks".
    builder.AddComponentParameter(28, "PassiveText", _totalRiskCount.ToCountWithPluralisation(Resource.Risk, Resource.Risks));
    builder.AddComponentParameter(29, "AlertActive", UserNeedsToViewRisks);
    builder.AddComponentParameter(30, "Disabled", PropertyHasNoRisks);
    builder.AddComponentParameter(31, "ChildContent", (RenderFragment)(content =>
    {
      content.OpenComponent<KioskInfoBadge>(0);
      content.AddComponentParameter(1, "Text", Resource.KioskAlertBadgeUnread);
      // Shows the number of risks changed since the user's last induction.
      content.AddComponentParameter(2, "PillText", _unreadRiskCount.ToString());
      content.AddComponentParameter(3, "Icon", "icon-arrow-right");
      content.AddComponentParameter(4, "Color", BadgeColor.Error);
      content.CloseComponent();
    }));
    builder.CloseComponent();

    builder.OpenComponent<CheckInHubCard>(32);
    builder.AddComponentParameter(33, "HeaderIcon", "icon-clipboard-check");
    builder.AddComponentParameter(34, "HeaderText", Resource.Rules);
    builder.AddComponentParameter(35, "OnClick", EventCallback.Factory.Create(this, OnRulesClicked));
    builder.AddComponentParameter(36, "Loading", !_hasLoaded);
    builder.AddComponentParameter(37, "PassiveText", _totalRulesCount.ToCountWithPluralisation(Resource.Rule, Resource.Rules));
    // The alert shows while rules changed since the last check-in have not been viewed this
    // session.
    builder.AddComponentParameter(38, "AlertActive", UserNeedsToViewRules);
    builder.AddComponentParameter(39, "Disabled", PropertyHasNoRules);
    builder.AddComponentParameter(40, "ChildContent", (RenderFragment)(content =>
    {
      content.OpenComponent<KioskInfoBadge>(0);
      content.AddComponentParameter(1, "Text", Resource.KioskAlertBadgeUnread);
      // The rules badge pill shows the total rule count.
      content.AddComponentParameter(2, "PillText", _totalRulesCount.ToString());
      content.AddComponentParameter(3, "Icon", "icon-arrow-right");
      content.AddComponentParameter(4, "Color", BadgeColor.Error);
      content.CloseComponent();
    }));
    builder.CloseComponent();

    builder.OpenComponent<CheckInHubCard>(41);
    builder.AddComponentParameter(42, "HeaderIcon", "icon-users-plus");
    builder.AddComponentParameter(43, "HeaderText", Resource.Group);
    builder.AddComponentParameter(44, "Loading", !_hasLoaded);
    // ShowChildContent hides the Add badge once visitors exist, and the card stays clickable to
    // reopen the group dialog.
    builder.AddComponentParameter(45, "ShowChildContent", ShowAddVisitorsButton);
    builder.AddComponentParameter(46, "PassiveText", "+ " + _kioskUser.NumOfOtherVisitors.ToCountWithPluralisation(Resource.Person, Resource.People));
    builder.AddComponentParameter(47, "OnClick", EventCallback.Factory.Create(this, ShowGroupDialog));
    builder.AddComponentParameter(48, "ChildContent", (RenderFragment)(content =>
    {
      content.OpenComponent<KioskInfoBadge>(0);
      content.AddComponentParameter(1, "PillText", Resource.Add);
      content.AddComponentParameter(2, "PillTextColor", FontColor.Primary);
      content.AddComponentParameter(3, "Icon", "icon-plus-circle");
      content.AddComponentParameter(4, "Color", BadgeColor.Primary);
      content.CloseComponent();
    }));
    builder.CloseComponent();

    builder.CloseElement();

    // The questions section is skipped when the list is null or empty.
    if (_questionAnswerModels is { Count: > 0 })
    {
      builder.OpenComponent<MudDivider>(49);
      builder.AddComponentParameter(50, "Class", "mt-5 mb-8");
      builder.AddComponentParameter(51, "Style", "color: var(--gray-200);");
      builder.CloseComponent();

      builder.OpenComponent<BrirobexText>(52);
      builder.AddComponentParameter(53, "Class", "mb-5");
      builder.AddComponentParameter(54, "Size", FontSize.Large);
      builder.AddComponentParameter(55, "Weight", FontWeight.SemiBold);
      builder.AddComponentParameter(56, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.Questions)));
      builder.CloseComponent();

      builder.OpenElement(57, "div");
      builder.AddAttribute(58, "class", "d-flex flex-column gap-16");

      // Pairs each question with its zero-based index for display numbering, so the third question
      // shows as "3. " followed by its text.
      foreach (var (question, index) in _questionAnswerModels.Select((q, i) => (q, i)))
      {
        builder.OpenElement(59, "div");
        builder.AddAttribute(60, "class", "question-answer-container");

        builder.OpenComponent<BrirobexText>(61);
        builder.AddComponentParameter(62, "Size", FontSize.Medium);
        // pre-line keeps line breaks from the question text.
        builder.AddComponentParameter(63, "Style", "white-space: pre-line");
        builder.AddComponentParameter(64, "ChildContent", (RenderFragment)(content => content.AddContent(0, $"{index + 1}. {question.Text}")));
        builder.CloseComponent();

        builder.OpenElement(65, "div");
        builder.AddAttribute(66, "class", "answer-container");

        // The No and Yes buttons share the model's SelectedOption, so choosing one deselects the
        // other. The callback writes straight into the model in _questionAnswerModels.
        builder.OpenComponent<KioskAnswerButton>(67);
        builder.AddComponentParameter(68, "Option", YesOrNoOption.No);
        builder.AddComponentParameter(69, "Icon", "icon-x-close");
        builder.AddComponentParameter(70, "SelectedOption", question.SelectedOption);
        builder.AddComponentParameter(71, "SelectedOptionChanged", EventCallback.Factory.Create<YesOrNoOption>(this, value => question.SelectedOption = value));
        builder.CloseComponent();

        builder.OpenComponent<KioskAnswerButton>(72);
        builder.AddComponentParameter(73, "Option", YesOrNoOption.Yes);
        builder.AddComponentParameter(74, "Icon", "icon-check");
        builder.AddComponentParameter(75, "SelectedOption", question.SelectedOption);
        builder.AddComponentParameter(76, "SelectedOptionChanged", EventCallback.Factory.Create<YesOrNoOption>(this, value => question.SelectedOption = value));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
      }

      builder.CloseElement();
    }

    builder.OpenElement(77, "div");
    // The id "comment" is the target for ScrollToCommentSection and for the input's
    // OnFocusElementId.
    builder.AddAttribute(78, "id", "comment");
    builder.AddAttribute(79, "class", "mt-16");
    builder.OpenComponent<BrirobexText>(80);
    builder.AddComponentParameter(81, "Size", FontSize.Large);
    builder.AddComponentParameter(82, "Weight", FontWeight.SemiBold);
    builder.AddComponentParameter(83, "Class", "mb-5 mt-n1");
    builder.AddComponentParameter(84, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.CheckInComment)));
    builder.CloseComponent();
    builder.CloseElement();

    builder.OpenElement(85, "div");
    builder.OpenComponent<BrirobexInput<string>>(86);
    // The 140-character limit here matches the length check in CanCheckIn that picks the error
    // message.
    builder.AddComponentParameter(87, "Validation", CommonValidators.OptionalStringWithMaxLengthValidator(140));
    // Immediate updates _comments on each keystroke, so the value is current when Next is pressed.
    builder.AddComponentParameter(88, "Immediate", true);
    builder.AddComponentParameter(89, "Class", "mb-16");
    builder.AddComponentParameter(90, "Placeholder", Resource.CheckInCommentPlaceholder);
    builder.AddComponentParameter(91, "Lines", 3);
    builder.AddComponentParameter(92, "OnFocusElementId", "comment");
    builder.AddComponentParameter(93, "Value", _comments);
    builder.AddComponentParameter(94, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _comments = value));
    builder.AddComponentReferenceCapture(95, input => _commentInput = (BrirobexInput<string>)input);
    builder.CloseComponent();
    builder.CloseElement();
  }

  private void BuildFooterLeft(RenderTreeBuilder builder)
  {
    // No back button while the unexpected-answer view is up.
    if (!_hasUnexpectedAnswers)
    {
      builder.OpenComponent<KioskBackButton>(0);
      builder.AddComponentParameter(1, "OnButtonClicked", EventCallback.Factory.Create(this, GoBack));
      builder.CloseComponent();
    }
  }

  private void BuildFooterRight(RenderTreeBuilder builder)
  {
    // "Got it" goes straight to AfterAnswersHandled, because validation already passed before this
    // mode was entered.
    if (_hasUnexpectedAnswers)
    {
      builder.OpenComponent<KioskFooterButton>(0);
      builder.AddComponentParameter(1, "Text", Resource.GotIt);
      builder.AddComponentParameter(2, "Color", KioskButtonColor.Primary);
      builder.AddComponentParameter(3, "Variant", KioskButtonVariant.Filled);
      builder.AddComponentParameter(4, "Loading", _loading);
      builder.AddComponentParameter(5, "OnButtonClicked", EventCallback.Factory.Create<MouseEventArgs>(this, AfterAnswersHandled));
      builder.CloseComponent();
      return;
    }

    builder.OpenComponent<KioskFooterButton>(6);
    builder.AddComponentParameter(7, "Text", Resource.Next);
    builder.AddComponentParameter(8, "IconEnd", "icon-chevron-right");
    builder.AddComponentParameter(9, "Color", KioskButtonColor.Primary);
    builder.AddComponentParameter(10, "Variant", KioskButtonVariant.Filled);
    builder.AddComponentParameter(11, "Loading", _loading);
    // Next validates first and may divert to the unexpected-answer view before checking in.
    builder.AddComponentParameter(12, "OnButtonClicked", EventCallback.Factory.Create<MouseEventArgs>(this, OnNextClicked));
    builder.CloseComponent();
  }
  //=== End File Markup ===//

  //=== File Lifecycle ===//
  protected override async Task OnInitializedAsync()
  {

    // Without a current kiosk user the method returns early, leaving _hasLoaded false and the body
    // blank.
    var currentUser = KioskService.CurrentUser;

    if (currentUser is null)
    {
      return;
    }

    _kioskUser = currentUser;

    _propertyContact = await KioskContentService.GetPropertyContact(PropertyId.ToString(), AuthCode);
    _propertyRulesDto = await KioskContentService.GetPropertyRulesDtoById(PropertyId.ToString(), AuthCode);
    _totalRulesCount = _propertyRulesDto?.Rules?.Count ?? 0;
    // Rules are unread when any exist and either the user has never checked in or the rules
    // changed after the last check-in. For example, rules modified at 10:00 and a last check-in at
    // 09:00 count as unread.
    _hasUnreadRules = _totalRulesCount > 0 && (!_kioskUser.LastCheckInUtc.HasValue || _propertyRulesDto.LastModifiedUtc > _kioskUser.LastCheckInUtc);

    var questions = await KioskContentService.CheckInQuestions(PropertyId.ToString(), AuthCode);

    var answers = _kioskUser.QuestionAnswers;
    // One model per question, in the order returned, carrying over a stored answer where
    // GetPreviousAnswer allows it.
    _questionAnswerModels = questions.Select(q => new QuestionAnswerModel
    {
      QuestionId = q.Id,
      Text = q.Text,
      Name = q.Name,
      OrderNum = q.OrderNum,
      NotifyOnYesNo = q.NotifyOnYesNo,
      SelectedOption = GetPreviousAnswer(answers, q)
    }).ToList();

    var allRisks = await KioskContentService.GetAllRiskDtos(PropertyId, AuthCode);
    _totalRiskCount = allRisks.Count;

    // Only risks changed since the user's last induction count as unread.
    var unreadRisks = await KioskContentService.GetUnreadRiskDtos(PropertyId, AuthCode, _kioskUser.LastInductionUtc);
    _unreadRiskCount = unreadRisks.Count;

    _monitoringCompanies = await KioskContentService.GetMonitoringCompanies(PropertyId.ToString(), AuthCode);

    var propertyJobs = await KioskContentService.GetPropertyJobs(PropertyId.ToString(), AuthCode);
    // Flattens every monitoring company's OsiJobs into one list.
    var monitoredCompanyJobs = _monitoringCompanies
        .SelectMany(c => c.OsiJobs)
        .ToList();

    // UnionBy keeps the first job per Id, so property jobs win over the user's active company
    // jobs, which win over monitored ones. The result is then sorted by Name.
    _jobs = propertyJobs
        .UnionBy(_kioskUser.ActiveCompanyJobs, j => j.Id)
        .UnionBy(monitoredCompanyJobs, j => j.Id)
        .OrderBy(j => j.Name)
        .ToList();

    var recentJobs = KioskService.CurrentUser.RecentJobs;

    // Recent jobs are moved to the front in their own order and the rest keep name order. For
    // example, [A, B, C] with recent [C] gives [C, A, B]. A recent job missing from the union is
    // still included.
    if (recentJobs is not null && recentJobs.Any())
    {
      var orderedJobsMinusRecentJobs = _jobs
          .Where(j => recentJobs.All(recentJob => j.Id != recentJob.Id))
          .ToList();

      var jobsWithRecentJobsFirst = recentJobs.ToList();

      jobsWithRecentJobsFirst.AddRange(orderedJobsMinusRecentJobs);

      _jobs = jobsWithRecentJobsFirst;

      // Select our recent job by default (first one)
      _kioskUser.SelectedJob ??= recentJobs.FirstOrDefault();
    }
    else
    {
      _jobs = _jobs.ToList();
    }

    // "Other" is added only when there are real jobs, so an empty list stays empty and no job is
    // demanded.
    if (_jobs.Any() && _jobs.All(job => job.Id != _otherJob.Id))
    {
      _jobs.Add(_otherJob);
    }

    // Restores any job and comment saved before the user left for the rules or risks pages.
    _selectedJob = _kioskUser.SelectedJob;
    _comments = _kioskUser.Comments;
    _hasLoaded = true;

    // Forces a render with the loaded data, since the body was blank until _hasLoaded became true.
    await InvokeAsync(StateHasChanged);
  }

  protected override async Task OnAfterRenderAsync(bool firstRender)
  {
    // The interop is set up once, after the first render, when JS calls can run.
    if (firstRender)
    {
      _pageScroll = new PageScrollInteropWrapper(Js);
      await _pageScroll.Init();

      _pageScrollLoadedTask.TrySetResult();
    }
  }
  //=== End File Lifecycle ===//

  //=== File Helpers ===//
  private static YesOrNoOption GetPreviousAnswer(List<QuestionAnswerModel> answers, CheckInQuestionDto questionDto)
  {
    // A stored answer is restored only when it is explicitly marked as not notifiable. Otherwise,
    // including when no answers are stored, the question returns unanswered as NoOption and must
    // be answered again.
    var previousAnswer = answers?.FirstOrDefault(a => a.QuestionId == questionDto.Id);

    if (previousAnswer is not null && previousAnswer.PreviousAnswerWasNotifiable == false)
    {
      return previousAnswer.SelectedOption;
    }

    return YesOrNoOption.NoOption;
  }
  //=== End File Helpers ===//

  //=== File Navigation ===//
  private void OnRulesClicked()
  {
    // Saves first so answers, job and comment survive the trip to the rules page and back.
    SaveFormState();
    NavigationManager.NavigateTo($"/{KioskService.BaseUrl}/{PropertyId}/{AuthCode}/rules");
  }

  private void OnRisksClicked()
  {
    SaveFormState();
    // Same round trip as the rules link, to the risks page.
    NavigationManager.NavigateTo($"/{KioskService.BaseUrl}/{PropertyId}/{AuthCode}/risks");
  }
  //=== End File Navigation ===//

  //=== File Events ===//
  private void SaveFormState()
  {
    // Copies the page's form values onto the kiosk user, where OnInitializedAsync reads them back.
    _kioskUser.QuestionAnswers = _questionAnswerModels;
    _kioskUser.SelectedJob = _selectedJob;
    _kioskUser.Comments = _comments;

    // For check-in link visits, records the property and the user's email as the link context.
    if (KioskService.IsCheckInLink)
    {
      CheckInLinkService.SetCheckInLinkContext(new CheckInLinkContext(PropertyId.ToString(), KioskService.CurrentUser.EmailAddress));
    }
  }

  private async Task OnNextClicked()
  {
    // Validation failures clear _loading and stop. CanCheckIn has already shown the reason.
    _loading = true;
    if (!await CanCheckIn())
    {
      _loading = false;
      return;
    }

    // Counts only questions that define a notifying option and whose chosen answer is that option.
    var anyNotifiableOptionsSelected = _questionAnswerModels.Any(question => question.NotifyOnYesNo != YesOrNoOption.NoOption && question.IsSelectedOptionNotifiable);
    if (anyNotifiableOptionsSelected)
    {
      _hasUnexpectedAnswers = true;
      _loading = false;
      return;
    }

    // No notifiable answers, so the flow continues directly to check-in.
    await AfterAnswersHandled();
    _loading = false;
  }

  private async Task ShowGroupDialog()
  {
    await _kioskGroupDialog.Show();
  }

  private async Task AfterAnswersHandled()
  {
    // Saves first so the monitored-job flow and check-in work from the current answers.
    SaveFormState();
    var handledMonitoredJobFlow = await HandleMonitoredJobDialogs();

    // True means the movement dialogs took over the flow, so check-in is not done here.
    if (handledMonitoredJobFlow)
    {
      return;
    }

    // Fresh flow state tells CheckInAndNavigate where to go next, and whether there are risks is
    // passed along with it.
    var kioskState = await KioskContentService.GetKioskFlowState(PropertyId.ToString(), AuthCode);
    await KioskService.CheckInAndNavigate(PropertyId, AuthCode, NavigationManager, kioskState, PropertyHasNoRisks);
  }

  private async Task<bool> HandleMonitoredJobDialogs()
  {
    // Picks companies that monitor the selected job and that the current user has not already
    // submitted a form for.
    var monitoredCompaniesToShow = _monitoringCompanies
        .Where(mc =>
            mc.OsiJobs.Any(dto => dto.Id == _selectedJob.Id)
            && KioskService.CurrentUser.MonitoringCompaniesSubmitted.All(submittedCompany => submittedCompany.CompanyId != mc.CompanyId)
        )
        .ToList();

    // Stored on the current user so later pages know which companies are still pending.
    KioskService.CurrentUser.MonitoringCompaniesRemainingToCheck = monitoredCompaniesToShow;

    // The dialog gets ShowFormForCompany as its callback for opening a company's movement form.
    return await _kioskMovementDialog.HandleMonitoredJobDialogs(monitoredCompaniesToShow, ShowFormForCompany);
  }

  private Task ShowFormForCompany(KioskMonitoringCompanyDto monitoringCompany)
  {
    // The URL includes the company id and whether this is a check-in link visit.
    var url = PageUrls.Kiosk.KioskMovementsForm(PropertyId, AuthCode, monitoringCompany.CompanyId, KioskService.IsCheckInLink);
    NavigationManager.NavigateTo(url);

    return Task.CompletedTask;
  }
  //=== End File Events ===//

  //=== File Validation ===//
  private async Task<bool> CanCheckIn()
  {
    // Checks run in a fixed order: job, risks, rules, questions, then comment. The first failure
    // shows one toast and stops.
    if (UserNeedsToSelectAJob)
    {
      Snackbar.Add(Resource.SelectAJob, Severity.Error, config => { config.VisibleStateDuration = ErrorToastDurationMilliSeconds; });
      return false;
    }

    if (UserNeedsToViewRisks)
    {
      Snackbar.Add(Resource.AcknowledgeTheRisks, Severity.Error, config => { config.VisibleStateDuration = ErrorToastDurationMilliSeconds; });
      return false;
    }

    if (UserNeedsToViewRules)
    {
      Snackbar.Add(Resource.AgreeToTheRules, Severity.Error, config => { config.VisibleStateDuration = ErrorToastDurationMilliSeconds; });
      return false;
    }

    // Any question left at NoOption blocks check-in.
    if (_questionAnswerModels.Any(a => a.SelectedOption == YesOrNoOption.NoOption))
    {
      Snackbar.Add(Resource.AnswerAllQuestions, Severity.Error, config => { config.VisibleStateDuration = ErrorToastDurationMilliSeconds; });

      return false;
    }

    // When validation fails, the message depends on length: a 150-character comment gets the
    // too-long message, and shorter invalid text gets the generic one.
    var commentInputValid = await _commentInput.Validate();
    if (!commentInputValid)
    {
      var errorMsg = _comments.Length > 140
          ? Resource.CheckInCommentTooLong
          : Resource.InvalidComment;

      Snackbar.Add(errorMsg, Severity.Error, config => { config.VisibleStateDuration = ErrorToastDurationMilliSeconds; });

      // Brings the comment box into view so the error can be seen.
      await ScrollToCommentSection();
    }


    return commentInputValid;
  }
  //=== End File Validation ===//

  //=== File Misc Methods ===//
  private async Task ScrollToCommentSection()
  {
    // Waits for the interop to finish initialising in OnAfterRenderAsync before scrolling.
    await _pageScrollLoadedTask.Task;
    await _pageScroll.ScrollToTop("comment");
  }

  private void GoBack()
  {
    // Returns to the phone step, passing whether this is a check-in link visit.
    NavigationManager.NavigateTo(
        PageUrls.Kiosk.KioskCheckInPhone(PropertyId, AuthCode, KioskService.IsCheckInLink)
    );
  }
  //=== End File Misc Methods ===//
}
