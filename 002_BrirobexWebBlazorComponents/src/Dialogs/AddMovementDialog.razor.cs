/*
 * Renders a hand-built Blazor dialog for recording a new movement, or editing an existing one when
 * PrefillMovement is set. The form holds chip answers to form questions, a source and a
 * destination that are each a known property or typed text, a date and notes. Each time parameters
 * are set, OnParametersSetAsync rebuilds the editable model and loads the user's property ids, and
 * a skeleton shows until that finishes. Saving closes an unchanged edit at once; otherwise it
 * validates, which writes the warning texts the render shows. It then sends a ReportedMovementDto
 * to ReportMovement or EditMovement, and on a response with no error codes it notifies the parent
 * and closes. Dates are shown in the destination's time zone, else the source's, else UTC, and are
 * converted back to UTC to compare and send.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Newtonsoft.Json;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Models.Properties;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.Monitor;
using TimeZoneConverter;

namespace Brirobex.WebBlazor.Components.Dialogs;

public class AddMovementDialog : ComponentBase
{
    /// <summary>
    /// Ids of the properties returned for the logged-in user, refilled in OnParametersSetAsync and
    /// read only by ValidateMovementIsForUsersProperties.
    /// </summary>
    private HashSet<long> _usersPropertyIds = new HashSet<long>();

    [Inject]
    private ISnackbar _snackbar { get; set; }

    [Inject]
    private IMovementsService _movementsService { get; set; }
    
    [Inject]
    private IUserService _userService { get; set; }

    [Parameter]
    public bool IsVisible { get; set; }
    
    [Parameter]
    public EventCallback<bool> IsVisibleChanged { get; set; }
    
    [Parameter]
    public List<GetFormTemplateQuestionDto> Questions { get; set; }

    [Parameter]
    public string IndustryIdName { get; set; } = Resource.Address;
    
    [Parameter]
    public EventCallback MovementAdded { get; set; }
    
    [Parameter]
    public long OsiCompanyId { get; set; }

    /// <summary>
    /// When set, the dialog is in edit mode: the model is prefilled from it, HasChanged compares
    /// against it, and saving calls EditMovement with its Id.
    /// </summary>
    [Parameter]
    public ViewMovementDto PrefillMovement { get; set; }

    /// <summary>
    /// Upper limit for the date picker, taken once at construction as the local time of that
    /// moment, so it does not move while the component lives.
    /// </summary>
    private readonly DateTime? _maxSelectableDate;
    private EditableMovementModel Model { get; set; }
    /// <summary>
    /// Starts true so the first render shows the skeleton and never reads Model before
    /// OnParametersSetAsync has built it.
    /// </summary>
    private bool _isLoading = true;
    private string _sourcePropertyWarningText;
    private string _destinationPropertyWarningText;
    /// <summary>
    /// Holds the message of a cross-field rule; each failing rule overwrites it, so only the last
    /// failing one is shown.
    /// </summary>
    private string _warningText;
    private const int MaxNotesLength = 5000;
    private const int MaxIndustryIdLength = 255;
    
    public AddMovementDialog()
    {
        _maxSelectableDate = DateTime.UtcNow.ToLocalTime();
    }

    /// <summary>
    /// Options pairs each option text with whether the prefilled movement had chosen it;
    /// SelectedOptions is the live selection written by the chip-set callbacks and stays null until
    /// one fires.
    /// </summary>
    private class Question
    {
        public string Title { get; set; }
        public string Tag { get; set; }
        public FormQuestionType QuestionType { get; set; }
        public List<(string, bool)> Options { get; set; }
        public string[] SelectedOptions { get; set; }
        public string WarningText { get; set; }
    }

    private class EditableMovementModel
    {
        public List<Question> Questions { get; set; }
        public PropertyOrText Source { get; set; }
        public PropertyOrText Destination { get; set; }
        public DateTime? MovementDate;
        public string Notes { get; set; }

        public EditableMovementModel(List<GetFormTemplateQuestionDto> formQuestions)
        {
            // New-movement constructor: every option starts unmarked, the date is today's local
            // date and notes are empty; each question's Options must be non-null for the Select to
            // run.
            Questions = formQuestions.Select(fq => new Question()
            {
                Title = fq.Title,
                Tag = fq.Tag,
                Options = fq.Options.Select(o => (o, false)).ToList(),
                QuestionType = fq.QuestionType,
            }).ToList();
            Source = new PropertyOrText();
            Destination = new PropertyOrText();
            MovementDate = DateTime.Now.Date;
            Notes = "";
        } 
        
        public EditableMovementModel(List<GetFormTemplateQuestionDto> formQuestions, ViewMovementDto dto)
        {
            Questions = formQuestions.Select(fq => new Question()
            {
                Title = fq.Title,
                Tag = fq.Tag,
                Options = fq.Options.Select(o => (o, dto.CustomerQuestionAnswers.GetValueOrDefault(fq.Tag)?.Any(a => a == o) == true)).ToList(),
                QuestionType = fq.QuestionType,
            }).ToList();

            // A side with a property becomes a property choice; otherwise its IndustryId becomes
            // the text, which is null if the side itself is null.
            Source = dto.Source?.Property != null ? new PropertyOrText(dto.Source.Property) : new PropertyOrText(dto.Source?.IndustryId);
            Destination = dto.Destination?.Property != null ? new PropertyOrText(dto.Destination.Property) : new PropertyOrText(dto.Destination?.IndustryId);
            // Same zone choice as ConvertFromPropertyTzToUtc, so the stored UTC time shows as
            // wall-clock time in the destination property's zone, falling back to the source's and
            // then to UTC.
            var timeZone = dto.Destination?.Property?.TimeZone ?? dto.Source?.Property?.TimeZone ?? "UTC";
            MovementDate = dto.MovementDateUtc.UtcToTimeZone(timeZone);
            Notes = dto.Notes;
        }
    }

    /// <summary>
    /// Wraps everything in EmptyBaseDialog and passes visibility, the parent's change callback and
    /// the loading flag through; the body comes from BuildDialogContent.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", _isLoading ? "animating " : "");
        builder.OpenComponent<EmptyBaseDialog>(2);
        builder.AddComponentParameter(3, "IsVisible", IsVisible);
        builder.AddComponentParameter(4, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, IsVisibleChanged));
        builder.AddComponentParameter(5, "Loading", _isLoading);
        // Passing the method as a render fragment makes the body run again on each render of this
        // component, so model and warning changes appear after every event.
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)BuildDialogContent);
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Turns a plain string into child content for the MudText and button parameters below.
    /// </summary>
    private static RenderFragment TextContent(string text) => builder => builder.AddContent(0, text);

    private void BuildDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", (_isLoading ? "animating " : "") + "dialog-content");

        // While loading, only a skeleton is drawn; the form branch reads Model, which may still be
        // null.
        if (_isLoading)
        {
            builder.OpenComponent<MudSkeleton>(2);
            builder.AddComponentParameter(3, "Class", "skeleton-size");
            builder.AddComponentParameter(4, "SkeletonType", SkeletonType.Rectangle);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<MudText>(5);
            builder.AddComponentParameter(6, "Typo", Typo.h4);
            builder.AddComponentParameter(7, "Class", "mb-3");
            builder.AddComponentParameter(8, "Style", "font-weight: var(--font-weight-bold)");
            builder.AddComponentParameter(9, "ChildContent", TextContent(Resource.DetailsOfMovement));
            builder.CloseComponent();

            // Each question gets its title, a chip set for its options and a warning line that
            // ValidateQuestions fills.
            foreach (var question in Model.Questions)
            {
                builder.OpenComponent<MudText>(10);
                builder.AddComponentParameter(11, "Style", "color: var(--web-storm); font-weight: var(--font-weight-bold)");
                builder.AddComponentParameter(12, "ChildContent", TextContent(question.Title));
                builder.CloseComponent();

                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "d-flex");
                builder.OpenComponent<MudChipSet<string>>(15);
                // Multi-select questions let many chips be on; every other type toggles a single
                // chip on or off.
                builder.AddComponentParameter(16, "SelectionMode", question.QuestionType == FormQuestionType.MultiSelect ? SelectionMode.MultiSelection : SelectionMode.ToggleSelection);
                // MudBlazor 7's chip set keeps a single-choice (toggle) selection in SelectedValue only.
                if (question.QuestionType == FormQuestionType.MultiSelect)
                {
                    builder.AddComponentParameter(17, "SelectedValues", (IReadOnlyCollection<string>)question.SelectedOptions);
                    // Stores the chip set's selection as an array; a null selection stays null,
                    // which ValidateQuestions treats as unanswered.
                    builder.AddComponentParameter(18, "SelectedValuesChanged", EventCallback.Factory.Create<IReadOnlyCollection<string>>(this, value => question.SelectedOptions = value?.ToArray()));
                }
                else
                {
                    builder.AddComponentParameter(24, "SelectedValue", question.SelectedOptions?.FirstOrDefault());
                    // A single choice is kept as a one-element array so validation, HasChanged and
                    // BuildTags handle both question types through SelectedOptions; deselecting
                    // stores null.
                    builder.AddComponentParameter(25, "SelectedValueChanged", EventCallback.Factory.Create<string>(this, value => question.SelectedOptions = value is null ? null : new[] { value }));
                }
                builder.AddComponentParameter(19, "ChildContent", (RenderFragment)(chipsBuilder =>
                {
                    foreach (var option in question.Options)
                    {
                        // Drives the filled or outlined look from the live selection rather than
                        // from the prefill flag.
                        var isSelected = question.SelectedOptions?.Any(o => o == option.Item1) == true;
                        chipsBuilder.OpenComponent<MudChip<string>>(0);
                        chipsBuilder.AddComponentParameter(1, "Color", Color.Transparent);
                        chipsBuilder.AddComponentParameter(2, "SelectedColor", Color.Primary);
                        chipsBuilder.AddComponentParameter(3, "Variant", isSelected ? Variant.Filled : Variant.Outlined);
                        // The prefill flag from the Question's option tuple, cast to a nullable
                        // bool for the chip's Default parameter.
                        chipsBuilder.AddComponentParameter(4, "Default", (bool?)option.Item2);
                        chipsBuilder.AddComponentParameter(5, "Text", option.Item1);
                        chipsBuilder.AddComponentParameter(6, "Value", option.Item1);
                        chipsBuilder.CloseComponent();
                    }
                }));
                builder.CloseComponent();
                builder.CloseElement();

                builder.OpenComponent<MudText>(20);
                builder.AddComponentParameter(21, "Class", "label-warning");
                builder.AddComponentParameter(22, "Typo", Typo.body2);
                builder.AddComponentParameter(23, "ChildContent", TextContent(question.WarningText));
                builder.CloseComponent();
            }

            builder.OpenComponent<MudText>(30);
            builder.AddComponentParameter(31, "Class", "mt-3");
            builder.AddComponentParameter(32, "Style", "color: var(--web-storm);");
            builder.AddComponentParameter(33, "ChildContent", TextContent(Resource.SourceOfMaterial));
            builder.CloseComponent();

            // Two-way binds Model.Source; typed text is capped at MaxIndustryIdLength, 255
            // characters.
            builder.OpenComponent<PropertyOrTextSelector>(34);
            builder.AddComponentParameter(35, "Loading", _isLoading);
            builder.AddComponentParameter(36, "TextLabel", Resource.EnterSource + " " + IndustryIdName);
            builder.AddComponentParameter(37, "MaxLength", MaxIndustryIdLength);
            builder.AddComponentParameter(38, "Value", Model.Source);
            builder.AddComponentParameter(39, "ValueChanged", EventCallback.Factory.Create<PropertyOrText>(this, value => Model.Source = value));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(40);
            builder.AddComponentParameter(41, "Class", "label-warning");
            builder.AddComponentParameter(42, "Typo", Typo.body2);
            builder.AddComponentParameter(43, "ChildContent", TextContent(_sourcePropertyWarningText));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(44);
            builder.AddComponentParameter(45, "Style", "color: var(--web-storm);");
            builder.AddComponentParameter(46, "ChildContent", TextContent(Resource.Destination));
            builder.CloseComponent();

            // Same binding as the source selector, for Model.Destination.
            builder.OpenComponent<PropertyOrTextSelector>(47);
            builder.AddComponentParameter(48, "Loading", _isLoading);
            builder.AddComponentParameter(49, "TextLabel", Resource.EnterDestination + " " + IndustryIdName);
            builder.AddComponentParameter(50, "MaxLength", MaxIndustryIdLength);
            builder.AddComponentParameter(51, "Value", Model.Destination);
            builder.AddComponentParameter(52, "ValueChanged", EventCallback.Factory.Create<PropertyOrText>(this, value => Model.Destination = value));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(53);
            builder.AddComponentParameter(54, "Class", "label-warning");
            builder.AddComponentParameter(55, "Typo", Typo.body2);
            builder.AddComponentParameter(56, "ChildContent", TextContent(_destinationPropertyWarningText));
            builder.CloseComponent();

            builder.OpenComponent<MudDatePicker>(57);
            builder.AddComponentParameter(58, "Class", "mt-3");
            builder.AddComponentParameter(59, "Variant", Variant.Outlined);
            builder.AddComponentParameter(60, "Margin", Margin.Dense);
            builder.AddComponentParameter(61, "Label", Resource.MovementDate);
            // Blocks picking a date later than the moment the component was created.
            builder.AddComponentParameter(62, "MaxDate", _maxSelectableDate);
            builder.AddComponentParameter(63, "DateFormat", "dd MMM yyyy");
            builder.AddComponentParameter(64, "Date", Model.MovementDate);
            // The picked date lands in Model.MovementDate as wall-clock time of the property zone,
            // converted only when saving or comparing.
            builder.AddComponentParameter(65, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, value => Model.MovementDate = value));
            builder.CloseComponent();

            builder.OpenComponent<MudTextField<string>>(66);
            builder.AddComponentParameter(67, "Class", "mt-3 mb-6");
            builder.AddComponentParameter(68, "Placeholder", Resource.NotesPlaceholder);
            builder.AddComponentParameter(69, "Variant", Variant.Outlined);
            builder.AddComponentParameter(70, "Text", Model.Notes);
            builder.AddComponentParameter(71, "Lines", 5);
            builder.AddComponentParameter(72, "MaxLength", MaxNotesLength);
            builder.AddComponentParameter(73, "Value", Model.Notes);
            // The field caps input at MaxNotesLength, and ValidateNotes checks the same limit
            // again before saving.
            builder.AddComponentParameter(74, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Model.Notes = value));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(75);
            builder.AddComponentParameter(76, "Class", "label-warning mb-3");
            builder.AddComponentParameter(77, "Typo", Typo.body2);
            builder.AddComponentParameter(78, "ChildContent", TextContent(_warningText));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexButton>(79);
            builder.AddComponentParameter(80, "FullWidth", true);
            // The only way to save; SaveMovement decides whether to close, validate or send.
            builder.AddComponentParameter(81, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveMovement));
            builder.AddComponentParameter(82, "ChildContent", TextContent(Resource.Save));
            builder.CloseComponent();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Runs on every parameter set, so showing the dialog again discards unsaved edits and rebuilds
    /// the model from Questions and PrefillMovement.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();

        _isLoading = true;
        // Renders the skeleton before the awaited service calls below, so stale form content is
        // not shown meanwhile.
        await InvokeAsync(StateHasChanged);

        // Questions must be non-null here, since both constructors enumerate it.
        Model = PrefillMovement is not null ? new EditableMovementModel(Questions, PrefillMovement) : new EditableMovementModel(Questions);
        // Loads the logged-in user without forcing a refresh; it is awaited before the property
        // lookup.
        await _userService.GetLoggedInUserAsync(forceRefresh: false);
        var userProps = await _userService.GetPropertiesForUser();
        _usersPropertyIds = userProps.OrderBy(p => p.Name).Select(p => p.Id).ToHashSet();

        // Clears warnings left over from an earlier save attempt.
        _sourcePropertyWarningText = null;
        _destinationPropertyWarningText = null;
        _warningText = null;

        _isLoading = false;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Order matters: an unchanged edit closes without validating, and validation runs before
    /// BuildMovementReportDto because BuildTags reads SelectedOptions[0], which ValidateQuestions
    /// guarantees exists.
    /// </summary>
    private async Task SaveMovement()
    {
        if (!HasChanged())
        {
            IsVisible = false;
            await IsVisibleChanged.InvokeAsync(IsVisible);
            return;
        }

        if (!Validate())
        {
            return;
        }

        var dto = BuildMovementReportDto();
        // No prefill means a new movement is reported; otherwise the prefilled movement is edited
        // by its Id.
        var response = PrefillMovement is null 
            ? await _movementsService.ReportMovement(dto) 
            : await _movementsService.EditMovement(PrefillMovement.Id, dto);
        await HandleResponse(response);
    }

    /// <summary>
    /// A new movement always counts as changed. For an edit, any difference in date, notes, either
    /// side or any answer counts.
    /// </summary>
    private bool HasChanged()
    {
        if (PrefillMovement is null) { return true; }

        var originalDateTime = PrefillMovement.MovementDateUtc;
        // The model date goes back to UTC using the zone of the properties now chosen, so it can
        // be compared with the stored UTC value.
        var newDateTime = ConvertFromPropertyTzToUtc(Model.MovementDate);
        return originalDateTime != newDateTime 
               || PrefillMovement.Notes              != Model.Notes 
               || PropertyNotEquals(PrefillMovement.Source, Model.Source)
               || PropertyNotEquals(PrefillMovement.Destination, Model.Destination)
               || QuestionsNotEquals(PrefillMovement.CustomerQuestionAnswers, Model.Questions);
    }

    /// <summary>
    /// A prefilled side whose property has an address is compared by property name, so a side
    /// switched to text (null name) counts as changed. Otherwise the IndustryId is compared with
    /// the typed text, and a blank prefill IndustryId counts as changed.
    /// </summary>
    private bool PropertyNotEquals(MovementPropertyDto prefillProperty, PropertyOrText modelProperty)
    {
        // Prefill is in Brirobex
        if (!string.IsNullOrWhiteSpace(prefillProperty.Property?.Address))
        {
            return prefillProperty.Property.Name != modelProperty.Property?.Name;
        }

        // prefill is Not in system and model contains text.
        return string.IsNullOrWhiteSpace(prefillProperty.IndustryId) || prefillProperty.IndustryId != modelProperty.Text;
    }

    /// <summary>
    /// A tag missing from the prefill and an unanswered question both become empty lists; the first
    /// question whose answers differ makes the whole result true.
    /// </summary>
    private bool QuestionsNotEquals(Dictionary<string, List<string>> prefillMovementCustomerQuestionAnswers, List<Question> modelQuestions)
    {
        foreach (var modelQuestion in modelQuestions)
        {
            var prefillAnswer = prefillMovementCustomerQuestionAnswers.GetValueOrDefault(modelQuestion.Tag) ?? new List<string>();
            var modelAnswer = modelQuestion.SelectedOptions?.ToList() ?? new List<string>();
            if (!ListsContainsSameElements(prefillAnswer, modelAnswer))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Order is ignored: ["A","B"] and ["B","A"] match because the counts are equal and each
    /// element of the first is in the second.
    /// </summary>
    private bool ListsContainsSameElements<T>(List<T> listA, List<T> listB)
    {
        return listA.Count == listB.Count && listA.All(listB.Contains);
    }

    /// <summary>
    /// The bool &amp;= operator does not short-circuit, so every rule runs and sets its own
    /// warning, and the user sees all problems after one click.
    /// </summary>
    private bool Validate()
    {
        _warningText = "";
        var valid = ValidateQuestions();
        valid &= ValidateSource();
        valid &= ValidateDestination();
        valid &= ValidateMovementIsForUsersProperties();
        valid &= ValidatePropertiesAreDifferent();
        valid &= ValidateAtLeastOnePropertyIsInBrirobex();
        valid &= ValidateNotes();

        return valid;
    }

    /// <summary>
    /// The local flag is set when an unanswered question is found, and its negation is returned;
    /// each empty question gets its title followed by Resource.IsRequired.
    /// </summary>
    private bool ValidateQuestions()
    {
        var valid = false;

        foreach (var question in Model.Questions)
        {
            if (question.SelectedOptions == null || question.SelectedOptions.Length == 0)
            {
                question.WarningText = $"{question.Title} {Resource.IsRequired}";
                valid = true;
            }
            else
            {
                question.WarningText = "";
            }
        }
        
        return !valid;
    }

    /// <summary>
    /// A side is filled when it has a property or non-empty text; whitespace-only text passes this
    /// check.
    /// </summary>
    private bool ValidateSource()
    {
        if (Model.Source.Property is null && string.IsNullOrEmpty(Model.Source.Text))
        {
            _sourcePropertyWarningText = Resource.SourcePropertyIsRequired;
            return false;
        }

        _sourcePropertyWarningText = null;
        return true;
    }

    private bool ValidateDestination()
    {
        if (Model.Destination.Property is null && string.IsNullOrEmpty(Model.Destination.Text))
        {
            _destinationPropertyWarningText = Resource.DestinationPropertyIsRequired;
            return false;
        }

        _destinationPropertyWarningText = null;
        return true;
    }

    /// <summary>
    /// At least one side must be a property from _usersPropertyIds; typed text never satisfies this
    /// rule.
    /// </summary>
    private bool ValidateMovementIsForUsersProperties()
    {
        var usersPropertySelectedAsDestination = Model.Destination.Property is not null
                                            && _usersPropertyIds.Contains(Model.Destination.Property.Id); 
        var usersPropertySelectedAsSource = Model.Source.Property is not null
                                            && _usersPropertyIds.Contains(Model.Source.Property.Id); 
            
        var valid = usersPropertySelectedAsDestination || usersPropertySelectedAsSource;

        if (!valid)
        {
            _warningText = Resource.EitherSourceOrDestinationMustBeAPropertyYouManage;
        }

        return valid;
    }

    /// <summary>
    /// Compares the two property ids null-safely; for example source id 7 and destination id 7
    /// fail.
    /// </summary>
    private bool ValidatePropertiesAreDifferent()
    {
        var valid = Model.Destination.Property?.Id != Model.Source.Property?.Id;
        if (!valid)
        {
            _warningText = Resource.CantRecordAMovementFromAPropertyToItself;
        }

        return valid;
    }

    /// <summary>
    /// Typed text on both sides fails, since neither side is a known property.
    /// </summary>
    private bool ValidateAtLeastOnePropertyIsInBrirobex()
    {
        var valid = Model.Destination.Property is not null || Model.Source.Property is not null;
        if (!valid)
        {
            _warningText = Resource.AtLeastOneOfThePropertiesMustBeInBrirobex;
        }

        return valid;
    }

    /// <summary>
    /// Null notes count as length 0, so they pass.
    /// </summary>
    private bool ValidateNotes()
    {
        var valid = (Model.Notes?.Length ?? 0) <= MaxNotesLength;
        if (!valid)
        {
            _warningText = Resource.NotesMustBeLessThan5000Characters;
        }

        return valid;
    }


    /// <summary>
    /// CreatedUtc receives the movement date converted to UTC. Each side sends either its property
    /// id or its typed text, never both.
    /// </summary>
    private ReportedMovementDto BuildMovementReportDto()
    {
        var tags = BuildTags();
        var date = ConvertFromPropertyTzToUtc(Model.MovementDate);
        var dto = new ReportedMovementDto()
        {
            MonitoringCompanyId = OsiCompanyId,
            CreatedUtc = date,
            Tags = tags,
            Notes = Model.Notes,
        };

        if (Model.Source.Property is not null)
        {
            dto.SourcePropertyId = Model.Source.Property.Id;
        }
        else
        {
            dto.SourcePropertyIndustryId = Model.Source.Text;
        }

        if (Model.Destination.Property is not null)
        {
            dto.DestinationPropertyId = Model.Destination.Property.Id;
        }
        else
        {
            dto.DestinationPropertyIndustryId = Model.Destination.Text;
        }

        return dto;
    }

    /// <summary>
    /// Treats the picked value as wall-clock time in the destination's zone, else the source's,
    /// else UTC. For example, midnight in a zone at UTC+2 becomes 22:00 of the previous day in UTC.
    /// It returns null for a null date or a blank zone id.
    /// </summary>
    private DateTime? ConvertFromPropertyTzToUtc(DateTime? inputDateTime)
    {
        var timeZoneId = Model.Destination.Property?.TimeZone ?? Model.Source.Property?.TimeZone ?? "UTC";
        if (inputDateTime != null && !string.IsNullOrWhiteSpace(timeZoneId))
        {
            // The kind is cleared because TimeZoneInfo.ConvertTime throws when a Local or Utc
            // value is converted from a different source zone, and dates built from DateTime.Now
            // are Local.
            var unspecifiedDate = DateTime.SpecifyKind(inputDateTime.Value, DateTimeKind.Unspecified);
            // TZConvert accepts both IANA and Windows zone ids, so property zones in either form
            // resolve here.
            var timezoneInfo = TZConvert.GetTimeZoneInfo(timeZoneId);
            return TimeZoneInfo.ConvertTime(unspecifiedDate, timezoneInfo, TimeZoneInfo.Utc);
        }

        return null;
    }

    /// <summary>
    /// A multi-select answer is sent as a JSON array string such as ["A","B"]; a single answer is
    /// sent as the bare option text. Both rely on Validate having ensured each question has a
    /// selection.
    /// </summary>
    private Dictionary<string, string> BuildTags()
    {
        var tags = new Dictionary<string, string>();
        foreach (var question in Model.Questions)
        {
            if (question.QuestionType == FormQuestionType.MultiSelect)
            {
                var stringArray = question.SelectedOptions.ToArray();
                tags.Add(question.Tag, JsonConvert.SerializeObject(stringArray));
            }
            else
            {
                tags.Add(question.Tag, question.SelectedOptions[0]);
            }
        }

        return tags;
    }

    /// <summary>
    /// With any error code nothing happens and the dialog stays open; on success the parent is told
    /// first, then the dialog closes and a success snackbar shows.
    /// </summary>
    private async Task HandleResponse(Response<long> response)
    {
        if (!response.ErrorCodes.Any())
        {
            await MovementAdded.InvokeAsync();
            IsVisible = false;
            await IsVisibleChanged.InvokeAsync(IsVisible);
            _snackbar.Add(Resource.MovementSuccessfullySaved, Severity.Success);
        }
    }
}
