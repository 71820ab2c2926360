/*
 * Admin page that edits the question template of one company, whose id comes from the route. It
 * loads the questions from the server into `_forms` and renders each one as an editable card with
 * title, tag, type, options and a graph switch. Every input callback writes straight into the DTO
 * objects held in `_forms`, so Save posts that same list back without any copying step. Clear
 * posts an empty list, and the page empties locally only if no error codes come back. The two
 * validators and `HasInvalidFields` together decide whether Save is enabled.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Client.Shared;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Text;
using Portable.Dtos;
using Portable.Dtos.Monitor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;
using FontSize = Brirobex.WebShared.Enums.FontSize;
using FontWeight = Brirobex.WebShared.Enums.FontWeight;
using FormQuestionType = BriroBex.Portable.Common.Enums.FormQuestionType;
using UserRoleType = BriroBex.Portable.Common.Enums.UserRoleType;

namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance;

/// <summary>
/// The `long` constraint means a non-numeric id segment does not match this route at all.
/// </summary>
[Route("/SystemMaintenance/EditOsiFarm/{OsiCompanyId:long}")]
public class EditOsiForm : ComponentBase
{
    /// <summary>
    /// Filled from the route. It is used both in the display text and as the company id in every
    /// request.
    /// </summary>
    [Parameter]
    public long OsiCompanyId { get; set; }

    /// <summary>
    /// The page is built by hand with `RenderTreeBuilder`. The sequence numbers mark fixed
    /// positions in the code rather than runtime counts, and Blazor uses them to diff renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<LoggedInAuthorizeView>(0);
        // Only the `SystemAdmin` role is passed, and the whole page is placed inside this view's
        // `ChildContent`.
        builder.AddComponentParameter(1, "Roles", new List<UserRoleType> { UserRoleType.SystemAdmin });
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(page =>
        {
            page.OpenElement(3, "div");
            page.AddAttribute(4, "class", "mx-10 pb-8");

            page.OpenComponent<BrirobexPageTitle>(5);
            page.AddComponentParameter(6, "Title", "Edit Osi Form");
            page.CloseComponent();

            page.OpenComponent<BrirobexText>(7);
            page.AddComponentParameter(8, "Weight", FontWeight.SemiBold);
            page.AddComponentParameter(9, "Size", FontSize.Large);
            page.AddComponentParameter(10, "Class", "mt-6");
            page.AddAttribute(11, "ChildContent", (RenderFragment)(text =>
            {
                // The fixed label goes in as markup. The id is added separately with `AddContent`,
                // so it is rendered as text.
                text.AddMarkupContent(12, "Edit Osi Form for company with id ");
                text.AddContent(13, OsiCompanyId);
            }));
            page.CloseComponent();

            page.OpenElement(14, "div");
            page.AddAttribute(15, "class", "d-flex gap-4 my-4");

            page.OpenComponent<BrirobexButton>(16);
            page.AddComponentParameter(17, "StartIcon", Icons.Material.Filled.Refresh);
            // Refresh rereads the template from the server and drops any unsaved local edits.
            page.AddComponentParameter(18, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GetListFromServer));
            page.AddAttribute(19, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(20, "Refresh")));
            page.CloseComponent();

            page.OpenComponent<BrirobexButton>(21);
            page.AddComponentParameter(22, "Type", ButtonType.Danger);
            page.AddComponentParameter(23, "StartIcon", Icons.Material.Filled.Cancel);
            // Clear acts on the server at once, with no confirmation step.
            page.AddComponentParameter(24, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearList));
            page.AddAttribute(25, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(26, "Clear")));
            page.CloseComponent();

            page.CloseElement();

            // Each pass reuses sequence numbers 27–30. Blazor then matches the cards by their
            // order in `_forms`, so removing a question shifts the cards that follow it.
            for (int questionIndex = 0; questionIndex < _forms.Count; questionIndex++)
            {
                FormTemplateQuestionDto form = _forms[questionIndex];
                // A `for` loop has a single shared `questionIndex`, so every lambda that captured
                // it would see its final value. The copy gives each card's remove and option
                // buttons their own index.
                int questionIndexCopy = questionIndex;

                page.OpenComponent<MudPaper>(27);
                page.AddComponentParameter(28, "class", "pa-4 mb-4");
                page.AddComponentParameter(29, "Elevation", 2);
                page.AddAttribute(30, "ChildContent", (RenderFragment)(paper => BuildQuestion(paper, form, questionIndexCopy)));
                page.CloseComponent();
            }

            page.OpenComponent<BrirobexButton>(31);
            page.AddComponentParameter(32, "Type", ButtonType.Secondary);
            page.AddComponentParameter(33, "StartIcon", Icons.Material.Filled.Add);
            page.AddComponentParameter(34, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddQuestion));
            page.AddAttribute(35, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(36, "Add Question")));
            page.CloseComponent();

            page.OpenComponent<BrirobexButton>(37);
            page.AddComponentParameter(38, "Class", "mt-8");
            // Save is disabled during a request to stop double submits, while the last
            // validation failed, and while any tag or option holds an invalid value.
            page.AddComponentParameter(39, "Disabled", _isFormInvalid || _isSaving || HasInvalidFields());
            // `_isSaving` is set inside this handler, so the Disabled state only changes once the
            // component re-renders.
            page.AddComponentParameter(40, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SendRequestToServer));
            page.AddAttribute(41, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(42, "Save")));
            page.CloseComponent();

            page.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the body of one question card. Each field's changed callback writes directly into
    /// `form`, which is the same object held in `_forms`. `questionIndex` is used only by the
    /// remove button and the option editor.
    /// </summary>
    private void BuildQuestion(RenderTreeBuilder builder, FormTemplateQuestionDto form, int questionIndex)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(2, "Question")));
        builder.CloseComponent();

        builder.OpenComponent<MudTextField<string>>(3);
        builder.AddComponentParameter(4, "Label", "Title");
        builder.AddComponentParameter(5, "Placeholder", "Title");
        // The title is capped at 1000 characters, while tags are capped at 20.
        builder.AddComponentParameter(6, "MaxLength", 1000);
        builder.AddComponentParameter(7, "Variant", Variant.Outlined);
        builder.AddComponentParameter(8, "Margin", Margin.Normal);
        builder.AddComponentParameter(9, "Text", form.Title);
        builder.AddComponentParameter(10, "TextChanged", EventCallback.Factory.Create<string>(this, (string value) => { form.Title = value; }));
        builder.CloseComponent();

        builder.OpenComponent<MudTextField<string>>(11);
        builder.AddComponentParameter(12, "Label", "Tag");
        builder.AddComponentParameter(13, "Placeholder", "Tag");
        builder.AddComponentParameter(14, "MaxLength", 20);
        builder.AddComponentParameter(15, "Variant", Variant.Outlined);
        builder.AddComponentParameter(16, "Margin", Margin.Normal);
        // `Immediate` makes the field update and validate on every keystroke instead of on blur,
        // so duplicate or empty tag errors appear while typing.
        builder.AddComponentParameter(17, "Immediate", true);
        // `ValidateTags` also sets `_isFormInvalid`, so each validation of this field changes
        // whether Save is enabled.
        builder.AddComponentParameter(18, "Validation", new Func<string?, string?>(ValidateTags));
        builder.AddComponentParameter(19, "Text", form.Tag);
        builder.AddComponentParameter(20, "TextChanged", EventCallback.Factory.Create<string>(this, (string value) => { form.Tag = value; }));
        builder.CloseComponent();

        builder.OpenComponent<MudSelect<FormQuestionType>>(21);
        builder.AddComponentParameter(22, "Label", "Select Question Type");
        builder.AddComponentParameter(23, "Variant", Variant.Outlined);
        builder.AddComponentParameter(24, "Value", form.QuestionType);
        builder.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<FormQuestionType>(this, (FormQuestionType value) => { form.QuestionType = value; }));
        builder.AddComponentParameter(26, "ChildContent", (RenderFragment)(items =>
        {
            // Every value of `FormQuestionType` is listed in declaration order. Each item's label
            // is the enum's `ToString` text.
            foreach (FormQuestionType item in Enum.GetValues(typeof(FormQuestionType)))
            {
                items.OpenComponent<MudSelectItem<FormQuestionType>>(27);
                items.AddComponentParameter(28, "Value", item);
                items.AddAttribute(29, "ChildContent", (RenderFragment)(text => text.AddContent(30, item)));
                items.CloseComponent();
            }
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudPaper>(31);
        builder.AddComponentParameter(32, "class", "ma-4 pa-4");
        builder.AddComponentParameter(33, "Elevation", 1);
        builder.AddAttribute(34, "ChildContent", (RenderFragment)(paper => BuildOptions(paper, form, questionIndex)));
        builder.CloseComponent();

        builder.OpenComponent<MudSwitch<bool>>(35);
        builder.AddComponentParameter(36, "Class", "ml-1");
        builder.AddComponentParameter(37, "Label", "Show in graphs");
        builder.AddComponentParameter(38, "Color", Color.Success);
        builder.AddComponentParameter(39, "UncheckedColor", Color.Default);
        builder.AddComponentParameter(40, "Value", form.IsShownInGraphs);
        builder.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool value) => { form.IsShownInGraphs = value; }));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexButton>(42);
        builder.AddComponentParameter(43, "Type", ButtonType.Danger);
        builder.AddComponentParameter(44, "StartIcon", Icons.Material.Filled.Cancel);
        builder.AddComponentParameter(45, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveQuestion(questionIndex)));
        builder.AddAttribute(46, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(47, "Remove Question")));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the options of one question as removable text fields, followed by an Add Option
    /// button. A null `Options` list renders no fields but still shows the button.
    /// </summary>
    private void BuildOptions(RenderTreeBuilder builder, FormTemplateQuestionDto form, int questionIndex)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(text => text.AddContent(2, "Options")));
        builder.CloseComponent();

        // `?? 0` turns a null `Options` list into zero passes, so a new question from
        // `AddQuestion` renders only the Add button.
        for (int optionIndex = 0; optionIndex < (form?.Options?.Count ?? 0); optionIndex++)
        {
            // This is copied for the same reason as `questionIndexCopy`: the remove and
            // text-change lambdas each need their own index.
            int optionIndexCopy = optionIndex;
            if (form?.Options != null)
            {
                builder.OpenComponent<MudTextField<string>>(3);
                builder.AddComponentParameter(4, "Label", "Option");
                builder.AddComponentParameter(5, "Validation", new Func<string?, string?>(ValidateOption));
                builder.AddComponentParameter(6, "Placeholder", "Option");
                builder.AddComponentParameter(7, "Variant", Variant.Outlined);
                builder.AddComponentParameter(8, "Margin", Margin.Normal);
                builder.AddComponentParameter(9, "Adornment", Adornment.End);
                builder.AddComponentParameter(10, "AdornmentIcon", Icons.Material.Filled.Cancel);
                builder.AddComponentParameter(11, "AdornmentColor", Color.Error);
                builder.AddComponentParameter(12, "Immediate", true);
                // The cancel adornment on each field deletes that option, using the question index
                // captured by the caller.
                builder.AddComponentParameter(13, "OnAdornmentClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveOption(questionIndex, optionIndexCopy)));
                builder.AddComponentParameter(14, "Text", form.Options[optionIndexCopy]);
                // Edits write back by position into the same list instance that
                // `SendRequestToServer` posts.
                builder.AddComponentParameter(15, "TextChanged", EventCallback.Factory.Create<string>(this, (string value) => { form.Options[optionIndexCopy] = value; }));
                builder.CloseComponent();
            }
        }

        builder.OpenComponent<BrirobexButton>(16);
        builder.AddComponentParameter(17, "StartIcon", Icons.Material.Filled.Add);
        builder.AddComponentParameter(18, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddOption(questionIndex)));
        builder.AddAttribute(19, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(20, "Add Option")));
        builder.CloseComponent();
    }

    /// <summary>
    /// Runs once when the component starts, so the page first renders empty and then re-renders
    /// once the template arrives.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // The flag starts false. Save is still disabled while any tag or option is invalid.
        _isFormInvalid = false;

        await GetListFromServer();
    }

    /// <summary>
    /// Reads the template for `OsiCompanyId` and replaces `_forms` as a whole. A null response or
    /// null content gives an empty list instead of an exception.
    /// </summary>
    private async Task GetListFromServer()
    {
        Response<GetMovementFormTemplateDto>? response = await HttpService.Get<GetMovementFormTemplateDto>
            (
            $"OsiSystemMaintenance/FormTemplate?id={OsiCompanyId}", true
            );
        // Error handling is left to the error service. The code below still runs and falls back to
        // an empty list when there is no content.
        ErrorService.HandleAnyErrors(response);

        List<GetFormTemplateQuestionDto> questions = response?.Content?.Questions ?? new();
        // Each `GetFormTemplateQuestionDto` is cast to `FormTemplateQuestionDto`, so the page
        // edits objects of the type that `SetMovementFormTemplateDto.Questions` accepts.
        _forms = questions.Select(q => (FormTemplateQuestionDto)q).ToList();

        // `InvokeAsync` schedules the re-render on the component's dispatcher, which matters after
        // an await.
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Posts a template with the company id and an empty question list. This request carries the id
    /// both in the query and in the body.
    /// </summary>
    private async Task ClearList()
    {
        SetMovementFormTemplateDto req = new()
        {
            CompanyId = OsiCompanyId,
        };
        req.Questions = new();

        Response<SetMovementFormTemplateDto?> response = await HttpService.Post<SetMovementFormTemplateDto>
            (
            $"OsiSystemMaintenance/FormTemplate?id={OsiCompanyId}",
            obj: req
            );
        ErrorService.HandleAnyErrors(response);

        // On failure, the local questions stay as they were, so the page still shows what the
        // server is assumed to hold.
        if (!response.ErrorCodes.Any())
        {
            _forms = new List<FormTemplateQuestionDto>();
        }

        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Posts every question in `_forms` as the full template for the company, then reloads from the
    /// server on success.
    /// </summary>
    private async Task SendRequestToServer()
    {
        // Setting this flag disables Save, as described in the comment above the button, until the
        // request and any reload finish.
        _isSaving = true;
        Response<object?> response = await HttpService.Post<object>
            (
            "OsiSystemMaintenance/FormTemplate",
            obj: new SetMovementFormTemplateDto
            {
                CompanyId = OsiCompanyId,
                Questions = _forms,
            }
            );
        ErrorService.HandleAnyErrors(response);

        // The list is reloaded from the server only after a successful save, so local edits are
        // kept when the save fails.
        if (response.ErrorCodes.Count == 0)
        {
            await GetListFromServer();
        }
        // This is cleared only after the reload, so the button stays disabled until the fresh list
        // has been rendered.
        _isSaving = false;

        // The success message is shown only when the response carries no error codes, matching the
        // reload condition above.
        if (response.ErrorCodes.Count == 0)
        {
            Snackbar.Add("Changes saved", Severity.Success);
        }
    }

    /// <summary>
    /// Appends a blank question with default values. Its empty tag makes `HasInvalidFields` true
    /// until a tag is entered.
    /// </summary>
    private async Task AddQuestion()
    {
        _forms.Add(new FormTemplateQuestionDto());
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Takes the question at the index captured at render time and removes it by reference from
    /// `_forms`.
    /// </summary>
    private async Task RemoveQuestion(int questionIndex)
    {
        FormTemplateQuestionDto? form = _forms[questionIndex];
        if (_forms.Contains(form))
        {
            _ = _forms.Remove(form);
        }

        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Creates the `Options` list on first use, because new or loaded questions may have none.
    /// </summary>
    private async Task AddOption(int questionIndex)
    {
        if (_forms[questionIndex].Options == null)
        {
            _forms[questionIndex].Options = new();
        }

        // New options start empty and show the "Field cannot be empty" error once validated. Save
        // stays disabled while the option is empty.
        _forms[questionIndex].Options.Add("");

        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Removes an option by value rather than by index. `List.Remove` drops the first equal string,
    /// so for ["x","y","x"], removing index 2 leaves ["y","x"], which has the same contents as
    /// removing the last one.
    /// </summary>
    private async Task RemoveOption(int questionIndex, int optionIndex)
    {
        FormTemplateQuestionDto? form = _forms[questionIndex];
        if (_forms.Contains(form))
        {
            List<string>? options = form.Options;
            string? option = options[optionIndex];
            if (options.Contains(option))
            {
                _ = options.Remove(option);
            }
        }

        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Returns null for a valid option, or the message MudBlazor shows under the field. Empty or
    /// whitespace text is checked before the comma and colon rule, so "  " reports only "Field
    /// cannot be empty".
    /// </summary>
    private string? ValidateOption(string? option)
    {
        string? validationMessage = null;

        if (string.IsNullOrWhiteSpace(option))
        {
            validationMessage = "Field cannot be empty";
        }
        else if (option.Contains(',') || option.Contains(':'))
        {
            validationMessage = "Options cannot contain commas or colons";
        }

        // _isFormInvalid is overwritten by whichever field validated last, so one valid option can
        // clear an error that another field still shows. The Save button therefore also checks
        // HasInvalidFields.
        _isFormInvalid = validationMessage != null;

        return validationMessage;
    }

    /// <summary>
    /// Rechecks the whole form on every render, independent of which field validated last. It fails
    /// on duplicate tags, on any empty or whitespace tag, and on any option that is empty or
    /// contains a comma or colon.
    /// </summary>
    private bool HasInvalidFields()
    {
        List<string> tags = _forms.Select(t => t.Tag).ToList();
        // `Distinct` uses ordinal string equality. Tags ["a","b","a"] give 3 against 2, so the
        // form is invalid, while "a" and "A" count as different tags. Two null tags also count as
        // a duplicate.
        return tags.Count != tags.Distinct().Count()
            || _forms.Any(f => string.IsNullOrWhiteSpace(f.Tag))
            || _forms.Any(f => f.Options != null && f.Options.Any(o =>
                string.IsNullOrWhiteSpace(o) || o.Contains(',') || o.Contains(':')));
    }

    /// <summary>
    /// Validates the given tag for emptiness, then checks uniqueness across all tags currently
    /// stored in `_forms` rather than the given value alone.
    /// </summary>
    private string? ValidateTags(string? tag)
    {
        string? validationMessage = null;

        if (string.IsNullOrWhiteSpace(tag))
        {
            validationMessage = "Field cannot be empty";
        }

        List<string> tags = _forms
            .Select(t => t.Tag)
            .ToList();

        // This check runs even when the tag is empty, and its message replaces the empty-field
        // message. A duplicate anywhere in the form marks this field as well.
        if (tags.Count != tags.Distinct().Count())
        {
            validationMessage = "Tags in the form must be unique";
        }

        _isFormInvalid = validationMessage != null;

        return validationMessage;
    }

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IErrorService ErrorService { get; set; } = null!;

    [Inject]
    private IHttpService HttpService { get; set; } = null!;

    /// <summary>
    /// The working copy of the template. Every page input edits it in place, and it is replaced
    /// whenever the server list is reloaded or cleared.
    /// </summary>
    private List<FormTemplateQuestionDto> _forms { get; set; } = new();

    /// <summary>
    /// Reflects only the most recent `ValidateOption` or `ValidateTags` call.
    /// </summary>
    private bool _isFormInvalid;

    /// <summary>
    /// True from the start of a save until the reload finishes. It keeps the Save button disabled
    /// during that time.
    /// </summary>
    private bool _isSaving;
}
