/*
 * An admin-only page for editing the system status banner. After its first render it loads the
 * current banner from the "system-status" endpoint. It fills the model and splits the UTC expiry
 * into a local date and a local time for the pickers. The form's fields write straight back into
 * that model and those two fields. On a valid submit, the date and time are joined into a UTC
 * expiry and posted back to the same endpoint. On success the page reloads itself, so the saved
 * banner is fetched again.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using ButtonType = MudBlazor.ButtonType;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Client.Shared;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.ErrorHandling;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Utils;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance;

[Route("/SystemMaintenance/StatusBanner")]
public class StatusBannerPage : ComponentBase
{
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IHttpService HttpService { get; set; }

    private StatusBannerMessageDto _model = new();

    /// <summary>
    /// The expiry is kept as separate local date and local time values because the date and time
    /// pickers each bind one part; they are only joined into UTC in Submit.
    /// </summary>
    private DateTime? _dateLocal;
    private TimeSpan? _timeLocal;

    private ErrorResponseText _errorResponseText;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<LoggedInAuthorizeView>(0);
        // The whole page is built as child content of LoggedInAuthorizeView, with the role list
        // holding only SystemAdmin.
        builder.AddComponentParameter(1, "Roles", new List<UserRoleType> { UserRoleType.SystemAdmin });
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<BrirobexPageTitle>(3);
            content.AddComponentParameter(4, "Title", Resource.StatusBanner);
            content.CloseComponent();

            content.OpenElement(5, "div");
            content.OpenComponent<EditForm>(6);
            content.AddComponentParameter(7, "Model", _model);
            // EditForm calls Submit only after validation of _model passes; the EditContext
            // argument is not used.
            content.AddComponentParameter(8, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, Submit));
            // The form context is ignored; the form body is built by BuildFormContent as its own
            // fragment.
            content.AddAttribute(9, "ChildContent", (RenderFragment<EditContext>)(context => form =>
            {
                form.OpenComponent<MudContainer>(10);
                form.AddComponentParameter(11, "Class", "d-flex flex-column py-4 form-container");
                form.AddAttribute(12, "ChildContent", (RenderFragment)BuildFormContent);
                form.CloseComponent();
            }));
            content.CloseComponent();
            content.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Sequence numbers start again at 0 because this method is a separate render fragment; they
    /// must stay constant literals so the renderer can match frames between renders.
    /// </summary>
    private void BuildFormContent(RenderTreeBuilder form)
    {
        form.OpenComponent<MudText>(0);
        form.AddComponentParameter(1, "Class", "mb-4");
        form.AddComponentParameter(2, "Typo", Typo.h5);
        form.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(4, Resource.StatusBanner)));
        form.CloseComponent();

        form.OpenComponent<MudTextField<string>>(5);
        form.AddComponentParameter(6, "Variant", Variant.Outlined);
        form.AddComponentParameter(7, "Margin", Margin.Dense);
        form.AddComponentParameter(8, "Label", Resource.Title);
        form.AddComponentParameter(9, "Value", _model.Title);
        // Each ValueChanged callback is created with this component as receiver, so the component
        // re-renders after the model field is updated.
        form.AddComponentParameter(10, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _model.Title = value));
        form.CloseComponent();

        form.OpenComponent<MudTextField<string>>(11);
        form.AddComponentParameter(12, "Lines", 2);
        form.AddComponentParameter(13, "Variant", Variant.Outlined);
        form.AddComponentParameter(14, "Margin", Margin.Dense);
        form.AddComponentParameter(15, "Label", Resource.BannerBody);
        form.AddComponentParameter(16, "Value", _model.Body);
        form.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _model.Body = value));
        form.CloseComponent();

        form.OpenElement(18, "div");
        form.AddAttribute(19, "class", "d-flex");

        form.OpenComponent<MudDatePicker>(20);
        form.AddComponentParameter(21, "Variant", Variant.Outlined);
        form.AddComponentParameter(22, "Margin", Margin.Dense);
        form.AddComponentParameter(23, "Label", Resource.ExpiryDate);
        form.AddComponentParameter(24, "Date", _dateLocal);
        form.AddComponentParameter(25, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, value => _dateLocal = value));
        form.CloseComponent();

        form.OpenComponent<MudTimePicker>(26);
        form.AddComponentParameter(27, "Variant", Variant.Outlined);
        form.AddComponentParameter(28, "Margin", Margin.Dense);
        form.AddComponentParameter(29, "Label", Resource.ExpiryTime);
        form.AddComponentParameter(30, "AmPm", true);
        form.AddComponentParameter(31, "Time", _timeLocal);
        form.AddComponentParameter(32, "TimeChanged", EventCallback.Factory.Create<TimeSpan?>(this, value => _timeLocal = value));
        form.CloseComponent();

        form.CloseElement();

        form.OpenComponent<BrirobexButton>(33);
        form.AddComponentParameter(34, "Class", "mt-3");
        form.AddComponentParameter(35, "HtmlButtonType", ButtonType.Submit);
        form.AddAttribute(36, "ChildContent", (RenderFragment)(text => text.AddContent(37, Resource.Ok)));
        form.CloseComponent();

        form.OpenComponent<ErrorResponseText>(38);
        // The captured reference is what OnAfterRenderAsync and Submit use to show or clear
        // errors; it exists only once this fragment has rendered.
        form.AddComponentReferenceCapture(39, reference => _errorResponseText = (ErrorResponseText)reference);
        form.CloseComponent();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        if (firstRender)
        {
            var response = await HttpService.Get<StatusBannerMessageDto>("system-status", true);

            // On a failed load, the model stays empty and both pickers stay null until the user
            // picks values.
            if (response.ErrorCodes.Any())
            {
                _errorResponseText.SetErrorMessage(response);
            }
            else
            {
                _model = response.Content ?? new StatusBannerMessageDto();

                // A response with no content leaves an empty banner. When no expiry is set,
                // the pickers start at the current local date and time.
                if (_model?.ExpiryTimeUtc.IsSet() == true)
                {
                    // The UTC expiry is converted to local time once, then split: a local value of
                    // 09:15 gives that day at midnight for the date picker and 09:15 for the time
                    // picker.
                    _dateLocal = _model.ExpiryTimeUtc.ToLocalTime().Date;
                    _timeLocal = _model.ExpiryTimeUtc.ToLocalTime().TimeOfDay;
                }
                else
                {
                    _dateLocal = DateTime.Today;
                    _timeLocal = DateTime.Now.TimeOfDay;
                }

                // Changes made after a render do not trigger a new render on their own, so the
                // loaded values are pushed to the pickers explicitly through the renderer's
                // dispatcher.
                await InvokeAsync(StateHasChanged);
            }
        }
    }

    private async Task Submit()
    {
        _errorResponseText.Clear();
        // Date and time are added back together and converted to UTC. For example, midnight plus
        // 14:30 gives 14:30 local time on that day. A null time counts as midnight.
        _model.ExpiryTimeUtc = (_dateLocal.GetValueOrDefault() + (_timeLocal ?? TimeSpan.Zero)).ToUniversalTime();

        var response = await HttpService.Post<bool>("system-status", _model);

        if (response.ErrorCodes.Any())
        {
            _errorResponseText.SetErrorMessage(response);
        }
        else
        {
            // A forced reload rebuilds the page from scratch, so the first-render load runs again
            // and shows the banner as stored.
            NavigationManager.NavigateTo("/SystemMaintenance/StatusBanner", true);
        }
    }
}
