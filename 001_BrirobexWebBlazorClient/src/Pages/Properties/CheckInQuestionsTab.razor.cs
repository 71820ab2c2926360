/*
 * Shows a lockable property tab where a user lists, adds, edits, deletes and saves check-in
 * questions for the cascaded property, and copies them to other properties through a dialog. The
 * render tree is built by hand: BuildRenderTree wraps RenderTabContent, which nests RenderBody
 * (and RenderEmptyState) and RenderActionBar as render fragments. OnInitializedAsync loads the
 * saved questions and keeps them twice, as an editable working list and a baseline. Save replaces
 * the baseline with a copy of the working list once the service reports success, and Cancel
 * rebuilds the working list from the baseline. Adding a question sets a flag that
 * OnAfterRenderAsync uses to scroll the content block to its bottom after the next render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.CheckInQuestions;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Models.Properties.Questions;
using Brirobex.WebBlazor.Components.Property;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Templates;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Client.Pages.Properties;

public class CheckInQuestionsTab : ComponentBase
{
    /// <summary>
    /// Shared by the id attribute of the main content div in RenderBody and the scroll call in
    /// OnAfterRenderAsync, so both always point at the same element.
    /// </summary>
    private const string MainContentId = "check-in-question-main-content";

    /// <summary>
    /// Inline SVG path markup passed as the Icon parameter of the copy and add icon buttons in
    /// RenderBody.
    /// </summary>
    private const string CopyIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M16 1H4c-1.1 0-2 .9-2 2v14h2V3h12V1zm3 4H8c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h11c1.1 0 2-.9 2-2V7c0-1.1-.9-2-2-2zm0 16H8V7h11v14z\"/>";
    private const string AddIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13h-6v6h-2v-6H5v-2h6V5h2v6h6v2z\"/>";

    [Inject] private ISnackbar _snackbar { get; set; }
    [Inject] private IJSRuntime _js { get; set; }
    [Inject] private IQuestionService _questionService { get; set; }

    /// <summary>
    /// Key for loading, saving and copying questions. It is read in OnInitializedAsync, which runs
    /// once per component instance, so a later change of this value does not reload the list.
    /// </summary>
    [CascadingParameter] public long PropertyId { get; set; }

    /// <summary>
    /// Chooses the Managed or Visited wording in the copy dialog subheading and is passed on to
    /// each question form.
    /// </summary>
    [Parameter] public bool IsPublicProperty { get; set; }
    /// <summary>
    /// Passed to LockablePropertyTab; when false, OnInitializedAsync skips fetching copy targets,
    /// so the copy dialog keeps its Loading parameter true.
    /// </summary>
    [Parameter] public bool IsUnlocked { get; set; }

    /// <summary>
    /// Target properties offered by the copy dialog; stays empty unless the tab is unlocked at
    /// initialisation.
    /// </summary>
    private List<PropertyTextDto> _propertiesForCopy = new List<PropertyTextDto>();

    /// <summary>
    /// Working list that RenderBody turns into one form per entry; AddNewQuestion and
    /// DeleteQuestion change it directly.
    /// </summary>
    private List<CheckInQuestionModel> _checkInQuestions = new List<CheckInQuestionModel>();
    /// <summary>
    /// Last loaded or saved state. It only ever receives a new list built by CopyQuestionsList, so
    /// changes to the working list reach it only through a successful Save.
    /// </summary>
    private List<CheckInQuestionModel> _originalQuestions = new List<CheckInQuestionModel>();

    /// <summary>
    /// Question types offered to every form; the only entry is yes-or-no with Yes and No options.
    /// ToModel receives it when mapping saved questions, and AddNewQuestion takes its first entry
    /// as the default type.
    /// </summary>
    private List<QuestionTypeAndOptions> _availableQuestionTypes = new List<QuestionTypeAndOptions>()
    {
        new QuestionTypeAndOptions()
        {
            QuestionType = BriroBex.Portable.Common.Enums.QuestionType.YES_OR_NO,
            DisplayName = Resource.YesOrNo,
            Options = new List<Option>()
            {
                new Option()
                {
                    DisplayName = Resource.Yes,
                    YesOrNoOption = YesOrNoOption.YES
                },
                new Option()
                {
                    DisplayName = Resource.No,
                    YesOrNoOption = YesOrNoOption.NO
                }
            }
        }
    };

    private bool _copyDialogVisible = false;
    private bool _isSaving = false;
    /// <summary>
    /// Switches the body from skeleton placeholders to the question list or the empty state.
    /// </summary>
    private bool _questionsLoaded = false;
    /// <summary>
    /// Set by add, delete and child form changes; it shows the save and cancel bar and disables the
    /// copy button, so copying is offered only while there are no unsaved edits.
    /// </summary>
    private bool _formHasChanged = false;
    /// <summary>
    /// Passed inverted as the dialog's Loading parameter.
    /// </summary>
    private bool _propertiesForCopyLoaded = false;

    private PageScrollInteropWrapper _pageScroll;
    /// <summary>
    /// Set by AddNewQuestion and cleared by OnAfterRenderAsync after it scrolls; the new form
    /// exists in the page only after that render.
    /// </summary>
    private bool _pendingScrollToBottomAfterRender;

    /// <summary>
    /// The copy dialog is always part of the tree and its visibility follows _copyDialogVisible;
    /// the IsVisibleChanged callback writes the dialog's own open or close back into that field so
    /// the two stay in step.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.PropertyTabCheckInQuestions);
        builder.CloseComponent();

        builder.OpenComponent<CopyToOtherPropertiesDialog>(3);
        builder.AddComponentParameter(4, "Properties", _propertiesForCopy);
        builder.AddComponentParameter(5, "Heading", Resource.CopyQuestions);
        // For example, with IsPublicProperty true the Managed text is formatted into the
        // CopyQuestionsSelectProperties template.
        builder.AddComponentParameter(6, "Subheading", string.Format(Resource.CopyQuestionsSelectProperties, IsPublicProperty ? Resource.Managed : Resource.Visited));
        builder.AddComponentParameter(7, "WarningText", Resource.CopyQuestionsWarning);
        builder.AddComponentParameter(8, "Loading", !_propertiesForCopyLoaded);
        builder.AddComponentParameter(9, "CopyFunc", CopyFunc);
        builder.AddComponentParameter(10, "IsVisible", _copyDialogVisible);
        builder.AddComponentParameter(11, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, visible => { _copyDialogVisible = visible; }));
        builder.CloseComponent();

        builder.OpenComponent<LockablePropertyTab>(13);
        builder.AddComponentParameter(14, "PropertyId", PropertyId);
        builder.AddComponentParameter(15, "Title", Resource.PropertyTabCheckInQuestions);
        builder.AddComponentParameter(16, "FeatureName", Resource.CheckInQuestionsFeatureName);
        builder.AddComponentParameter(17, "FeatureTagLine", Resource.CheckInQuestionsFeatureTagLine);
        builder.AddComponentParameter(18, "FeatureDescription", Resource.CheckInQuestionsFeatureDescription);
        builder.AddComponentParameter(19, "IsPaidPropertyFeature", true);
        builder.AddComponentParameter(20, "IsUnlocked", IsUnlocked);
        builder.AddComponentParameter(21, "ChildContent", (RenderFragment)RenderTabContent);
        builder.CloseComponent();
    }

    private void RenderTabContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormWithActionBar>(22);
        // The action bar appears after the first add, delete or form change and hides again after
        // a successful save or a cancel.
        builder.AddComponentParameter(23, "ActionBarVisible", _formHasChanged);
        builder.AddComponentParameter(24, "Loading", _isSaving);
        builder.AddComponentParameter(25, "MaxWidth", "800px");
        builder.AddComponentParameter(26, "Body", (RenderFragment)RenderBody);
        builder.AddComponentParameter(111, "ActionBarContent", (RenderFragment)RenderActionBar);
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds the header with title, info text, learn-more link and the copy and add buttons, then
    /// the question forms; while loading, three skeleton blocks stand in for the list.
    /// </summary>
    private void RenderBody(RenderTreeBuilder builder)
    {
        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "main-content");
        builder.AddAttribute(29, "id", MainContentId);

        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "d-flex justify-space-between");

        builder.OpenElement(32, "div");

        builder.OpenComponent<MudText>(33);
        builder.AddComponentParameter(34, "Typo", Typo.h4);
        builder.AddComponentParameter(35, "ChildContent", (RenderFragment)(content => content.AddContent(36, Resource.PropertyTabCheckInQuestions)));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(38);
        builder.AddComponentParameter(39, "Typo", Typo.body1);
        builder.AddComponentParameter(40, "ChildContent", (RenderFragment)(content => content.AddContent(41, Resource.CheckInQuestionsInfoText)));
        builder.CloseComponent();

        builder.OpenComponent<MudLink>(43);
        builder.AddComponentParameter(44, "Typo", Typo.body2);
        builder.AddComponentParameter(45, "Href", Links.CheckInQuestionsLearnMore);
        builder.AddComponentParameter(46, "ChildContent", (RenderFragment)(content => content.AddContent(47, Resource.LearnMore)));
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenElement(49, "div");
        builder.AddAttribute(50, "class", "d-flex flex-column flex-lg-row");

        builder.OpenComponent<MudTooltip>(51);
        builder.AddComponentParameter(52, "Text", Resource.CopyQuestions);
        builder.AddComponentParameter(53, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<BrirobexIconButton>(54);
            content.AddComponentParameter(55, "Icon", CopyIcon);
            content.AddComponentParameter(56, "OnClick", EventCallback.Factory.Create(this, () => { _copyDialogVisible = true; }));
            // Copy stays disabled while there are unsaved changes.
            content.AddComponentParameter(57, "Disabled", _formHasChanged);
            content.AddComponentParameter(58, "Class", "mx-lg-5");
            content.AddComponentParameter(59, "Size", ButtonSize.Small);
            content.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTooltip>(61);
        builder.AddComponentParameter(62, "Text", Resource.AddQuestion);
        builder.AddComponentParameter(63, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<BrirobexIconButton>(64);
            content.AddComponentParameter(65, "Icon", AddIcon);
            content.AddComponentParameter(66, "OnClick", EventCallback.Factory.Create(this, AddNewQuestion));
            content.AddComponentParameter(67, "Class", "mt-5 mt-lg-0");
            content.AddComponentParameter(68, "Size", ButtonSize.Small);
            content.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();

        // Forms are numbered from index plus one, so the first entry shows as question 1. No key
        // is set, so Blazor matches these forms to the previous render by position.
        for (int i = 0; i < _checkInQuestions.Count; i++)
        {
            builder.OpenComponent<CheckInQuestionForm>(69);
            builder.AddComponentParameter(70, "QuestionNumber", i + 1);
            builder.AddComponentParameter(71, "Question", _checkInQuestions[i]);
            builder.AddComponentParameter(72, "OnDelete", EventCallback.Factory.Create<CheckInQuestionModel>(this, DeleteQuestion));
            builder.AddComponentParameter(73, "FormChanged", EventCallback.Factory.Create(this, FormChanged));
            builder.AddComponentParameter(74, "AvailableQuestionTypes", _availableQuestionTypes);
            builder.AddComponentParameter(75, "IsPublicProperty", IsPublicProperty);
            builder.CloseComponent();
        }

        // The working list is empty during loading, so only the skeletons appear until
        // _questionsLoaded is set.
        if (!_questionsLoaded)
        {
            builder.OpenElement(76, "div");
            builder.AddAttribute(77, "class", "d-flex flex-column");
            builder.AddAttribute(78, "style", "gap: 16px; max-width: 600px;");

            builder.OpenComponent<MudSkeleton>(79);
            builder.AddComponentParameter(80, "SkeletonType", SkeletonType.Rectangle);
            builder.AddComponentParameter(81, "Height", "400px");
            builder.CloseComponent();

            builder.OpenComponent<MudSkeleton>(83);
            builder.AddComponentParameter(84, "SkeletonType", SkeletonType.Rectangle);
            builder.AddComponentParameter(85, "Height", "400px");
            builder.CloseComponent();

            builder.OpenComponent<MudSkeleton>(87);
            builder.AddComponentParameter(88, "SkeletonType", SkeletonType.Rectangle);
            builder.AddComponentParameter(89, "Height", "400px");
            builder.CloseComponent();

            builder.CloseElement();
        }

        builder.CloseElement();

        // Requiring _questionsLoaded keeps the empty prompt from flashing during loading; this
        // block sits after the main content div has been closed.
        if (_questionsLoaded && _checkInQuestions.Count == 0)
        {
            builder.OpenComponent<MudContainer>(90);
            builder.AddComponentParameter(91, "MaxWidth", MaxWidth.ExtraSmall);
            builder.AddComponentParameter(92, "Class", "d-flex flex-column justify-center align-center py-8 px-15");
            builder.AddComponentParameter(93, "ChildContent", (RenderFragment)RenderEmptyState);
            builder.CloseComponent();
        }
    }

    private void RenderEmptyState(RenderTreeBuilder builder)
    {
        builder.OpenElement(94, "img");
        builder.AddAttribute(95, "src", "./_content/Brirobex.WebBlazor.Components/images/empty_question_circle.svg");
        builder.AddAttribute(96, "alt", Resource.YouHaveNoCheckInQuestions);
        builder.CloseElement();

        builder.OpenComponent<MudText>(98);
        builder.AddComponentParameter(99, "Align", Align.Center);
        builder.AddComponentParameter(100, "Typo", Typo.h4);
        builder.AddComponentParameter(101, "Class", "py-6 font-bold");
        builder.AddComponentParameter(102, "ChildContent", (RenderFragment)(content => content.AddContent(103, Resource.YouHaveNoCheckInQuestions)));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexButton>(105);
        builder.AddComponentParameter(106, "Type", ButtonType.Primary);
        builder.AddComponentParameter(107, "Size", ButtonSize.Large);
        // This button and the add icon in the header both call AddNewQuestion.
        builder.AddComponentParameter(108, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddNewQuestion));
        builder.AddComponentParameter(109, "ChildContent", (RenderFragment)(content => content.AddContent(110, Resource.CreateQuestion)));
        builder.CloseComponent();
    }

    private void RenderActionBar(RenderTreeBuilder builder)
    {
        // Save runs validation and the service call; Cancel restores the baseline. IsSaving
        // mirrors _isSaving.
        builder.OpenComponent<SaveOrCancelActions>(112);
        builder.AddComponentParameter(113, "Save", EventCallback.Factory.Create(this, SaveQuestions));
        builder.AddComponentParameter(114, "Cancel", EventCallback.Factory.Create(this, Cancel));
        builder.AddComponentParameter(115, "IsSaving", _isSaving);
        builder.CloseComponent();
    }

    /// <summary>
    /// Loads the saved questions and sets _questionsLoaded before fetching copy targets and setting
    /// up scroll interop, so the list can render while those later awaits are still pending.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        List<CheckInQuestionDto> existing = await _questionService.GetCheckInQuestionsForProperty(PropertyId);
        _originalQuestions = existing
            .Select(q => q.ToModel(_availableQuestionTypes))
            .ToList();
        // The working list is built from copies, so editing it leaves the baseline as it was.
        _checkInQuestions = CopyQuestionsList(_originalQuestions);

        _questionsLoaded = true;

        if (IsUnlocked)
        {
            _propertiesForCopy = await _questionService.GetPropertiesForCopy(PropertyId);
            _propertiesForCopyLoaded = true;
        }

        // Created last, so it stays null until both service calls return; OnAfterRenderAsync
        // checks for that before scrolling.
        _pageScroll = new PageScrollInteropWrapper(_js);
        await _pageScroll.Init();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The flag is only set by `AddNewQuestion`, which a user may trigger before
        // `OnInitializedAsync` has created `_pageScroll`. The scroll then waits for a later render.
        if (_pendingScrollToBottomAfterRender && _pageScroll != null)
        {
            _pendingScrollToBottomAfterRender = false;
            await _pageScroll.ScrollToBottom(MainContentId);
        }
    }

    private void AddNewQuestion()
    {
        // A new question starts with the first available type, yes-or-no, and exists only in the
        // working list until Save.
        _checkInQuestions.Add( new CheckInQuestionModel() { SelectedQuestionType = _availableQuestionTypes.FirstOrDefault() } );
        _formHasChanged = true;
        // Scrolling waits for OnAfterRenderAsync because the new form is only in the page after
        // the next render.
        _pendingScrollToBottomAfterRender = true;
    }

    private void DeleteQuestion(CheckInQuestionModel question)
    {
        // List.Remove drops the first entry equal to the given model; the baseline keeps its own
        // entries, so Cancel can bring the question back.
        _checkInQuestions.Remove(question);
        _formHasChanged = true;
        // Requests a re-render through the component's dispatcher so the removed form disappears.
        InvokeAsync(StateHasChanged);
    }

    private void OnConfirmCopyToProperties(IEnumerable<PropertyTextDto> selectedProperties)
    {
        _questionService.DuplicateQuestionsToOtherProperties(PropertyId, selectedProperties.Select(p => p.Id));
    }

    /// <summary>
    /// Each read returns a new delegate that sends the ids of the selected properties to the
    /// service and hands its success flag to the dialog. It passes only PropertyId, not the working
    /// list.
    /// </summary>
    private Func<IEnumerable<PropertyTextDto>, Task<bool>> CopyFunc => (IEnumerable<PropertyTextDto> selectedProperties) => _questionService.DuplicateQuestionsToOtherProperties(PropertyId, selectedProperties.Select(p => p.Id));

    private async Task SaveQuestions()
    {
        // One invalid question blocks the whole save with an error snackbar, and nothing is sent.
        if (_checkInQuestions.Any(q => q.IsValid() == false))
        {
            _snackbar.Add(Resource.FormInvalid, Severity.Error);
            return;
        }

        // Drives the form's Loading and the action bar's IsSaving while the service call is
        // pending.
        _isSaving = true;
        // Only on success are the baseline replaced and the changed flag cleared; otherwise the
        // edits and the action bar stay in place.
        if (await _questionService.SaveCheckInQuestionsForProperty(PropertyId, _checkInQuestions) == true)
        {
            _originalQuestions = CopyQuestionsList(_checkInQuestions);
            _formHasChanged = false;
            _snackbar.Add(Resource.Saved, Severity.Success);
        }

        _isSaving = false;
    }

    private void Cancel()
    {
        // Rebuilds the working list from fresh copies of the baseline, so a later cancel still
        // starts from the saved state.
        _checkInQuestions = CopyQuestionsList(_originalQuestions);
        _formHasChanged = false;
        InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Invoked by a child form's FormChanged callback; marks the page as changed so the action bar
    /// shows and copying is disabled.
    /// </summary>
    private void FormChanged()
    {
        _formHasChanged = true;
        InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Builds a new list from each model's Copy result, so the working list and the baseline never
    /// share the same List instance.
    /// </summary>
    private List<CheckInQuestionModel> CopyQuestionsList(List<CheckInQuestionModel> original) => original.Select(q => q.Copy()).ToList();
}
