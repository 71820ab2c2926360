/*
 * Edits a property's emergency plan: emergency phone numbers, a property contact, extra custom
 * contacts, map markers and one file. When IsUnlocked is false, the form is replaced by a paywall
 * card. On init it fetches the property boundary and then the plan, keeping a server snapshot plus
 * an editable copy. Every input writes straight into the copy, and Save is enabled only while the
 * copy differs from the snapshot. Save validates, converts the copy to a DTO, sends it and then
 * reloads both models from the server. Cancel rebuilds the copy from the snapshot, and a
 * full-screen map overlay edits markers on that same copy.
 */
using GeoJSON.Net.Geometry;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Headers;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Inputs.Uploads;
using Brirobex.WebBlazor.Components.Maps;
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using Brirobex.WebBlazor.Components.Models.Properties.Rules;
using Brirobex.WebBlazor.Components.Paywalls;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using BriroBex.Portable.Common.Utils;
using Portable.Dtos;
using Portable.Dtos.Properties;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Property
{
    public class EmergencyPlan : ComponentBase
    {
        /// <summary>
        /// Added as a valueless attribute to every plain HTML element this component opens, and
        /// never passed to child components, so it only marks this component's own markup.
        /// </summary>
        const string Scope = "b-0x8vwucok7";

        [Parameter] public long PropertyId { get; set; }
        /// <summary>
        /// When false, only the title row and first divider render, plus the paywall card once
        /// loading finishes. The title row's Cancel button is disabled in that state.
        /// </summary>
        [Parameter] public bool IsUnlocked { get; set; }

        [Inject] ISnackbar Snackbar { get; set; }
        [Inject] IUserService UserService { get; set; }
        [Inject] IPropertyService PropertyService { get; set; }
        [Inject] NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// False while RefreshData is fetching. Inputs, the preview map and the full map overlay
        /// all wait on it, and placeholders show in their place meanwhile.
        /// </summary>
        bool _loaded;
        /// <summary>
        /// True only between a passed validation in Save and the end of the save request; it drives
        /// the LoadingOverlay.
        /// </summary>
        bool _isSaving;
        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree, so it stays null until the first
        /// render has completed.
        /// </summary>
        Forms.OpForm _form;
        EmergencyPlanDto _emergencyPlanDto;
        EmergencyPlanModel _emergencyPlanModel;
        /// <summary>
        /// Server snapshot that the editable copy is compared against for FormHasChanges and
        /// restored from by Cancel; nothing in this component edits it directly.
        /// </summary>
        EmergencyPlanModel _originalEmergencyPlanModel;
        /// <summary>
        /// Set by the marker button and cleared by both callbacks of the overlay map; the overlay
        /// renders only while this is true and data is loaded.
        /// </summary>
        bool _showFullMap = false;
        PropertyLocationDto _propertyLocation;
        /// <summary>
        /// With a null model the lifted comparison null &gt; 0 is false, so the text falls back to
        /// AddMarkers. With 2 locations it becomes ManageMarkers lower-cased and then capitalized.
        /// </summary>
        string ManageMarkerButtonText => _emergencyPlanModel?.EmergencyLocations.Count > 0 ? Resource.ManageMarkers.ToLower().Capitalize() : Resource.AddMarkers;


        /// <summary>
        /// Sequence numbers are fixed literals that the render diff matches across renders.
        /// BuildFormContent uses 3 through 202 and this method uses 0 to 2 and 203 to 215, so new
        /// entries need numbers no other entry uses.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Forms.OpForm>(0);
            builder.AddComponentParameter(1, "Class", "d-flex flex-column gap-4 pb-16 px-10 h100 overflow-y-auto overflow-x-hidden");
            // The form body is supplied as a RenderFragment, so BuildFormContent runs each time
            // the form renders its child content.
            builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildFormContent);
            // Keeps a reference to the rendered form so Save, Cancel, FileChanged, RemoveContact
            // and RefreshData can call its validation and field methods.
            builder.AddComponentReferenceCapture(203, component => _form = (Forms.OpForm)component);
            builder.CloseComponent();
            builder.AddMarkupContent(204, "\r\n");
            builder.OpenComponent<LoadingOverlay>(205);
            builder.AddComponentParameter(206, "IsVisible", _isSaving);
            builder.CloseComponent();

            // The full map is drawn as a sibling overlay after the form, not inside it. It
            // receives the same editable model instance, so marker edits land directly in the copy
            // that Save sends.
            if (_loaded && _showFullMap)
            {
                builder.OpenElement(207, "div");
                builder.AddAttribute(208, "class", "edit-property-map-container");
                builder.AddAttribute(209, Scope);
                builder.OpenComponent<EmergencyPlanMap>(210);
                builder.AddComponentParameter(211, "Property", _propertyLocation);
                builder.AddComponentParameter(212, "EmergencyPlan", _emergencyPlanModel);
                // Both the cancel and finish callbacks only hide the overlay; neither touches the
                // model here. Restoring earlier markers is left to the form's Cancel, which
                // rebuilds the whole copy from the snapshot.
                builder.AddComponentParameter(213, "CancelClicked", EventCallback.Factory.Create(this, () => _showFullMap = false));
                builder.AddComponentParameter(214, "FinishClicked", EventCallback.Factory.Create(this, () => _showFullMap = false));
                builder.AddComponentParameter(215, "HasEditingControls", true);
                builder.CloseComponent();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Builds the form body in order: title row with Cancel and Save, divider, paywall or
        /// nothing when locked, then contacts, custom contacts, emergency locations with map, file
        /// upload and a bottom button row. While data loads, each section shows a placeholder
        /// instead of its inputs.
        /// </summary>
        void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "d-flex my-4 justify-space-between flex-wrap gap-6");
            builder.AddAttribute(5, Scope);

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "d-flex flex-column gap-2");
            builder.AddAttribute(8, Scope);
            builder.OpenComponent<MudText>(9);
            builder.AddComponentParameter(10, "Typo", Typo.subtitle2);
            builder.AddComponentParameter(11, "Class", "font-semi-bold d-flex align-center");
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(content => content.AddContent(13, Resource.PropertyTabEmergencyPlan)));
            builder.CloseComponent();
            builder.AddMarkupContent(14, "\r\n            ");
            builder.OpenComponent<MudText>(15);
            builder.AddComponentParameter(16, "Typo", Typo.body2);
            builder.AddComponentParameter(17, "Class", "font-book");
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(content => content.AddContent(19, Resource.EmergencyPlanCanBeAccessed)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(20, "\r\n        ");
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "gap-4 d-flex align-center");
            builder.AddAttribute(23, Scope);
            builder.OpenComponent<BrirobexButton>(24);
            builder.AddComponentParameter(25, "Type", ButtonType.Secondary);
            builder.AddComponentParameter(26, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            // The top Cancel is blocked when locked; the bottom one has no such parameter because
            // it only renders when unlocked.
            builder.AddComponentParameter(27, "Disabled", !IsUnlocked);
            builder.AddAttribute(28, "ChildContent", (RenderFragment)(content => content.AddContent(29, Resource.Cancel)));
            builder.CloseComponent();
            builder.AddMarkupContent(30, "\r\n            ");
            builder.OpenComponent<BrirobexButton>(31);
            builder.AddComponentParameter(32, "Type", ButtonType.Primary);
            builder.AddComponentParameter(33, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
            // Save is disabled whenever the copy equals the snapshot, including before loading,
            // when FormHasChanges is false because a model is null.
            builder.AddComponentParameter(34, "Disabled", IsSaveDisabled);
            builder.AddAttribute(35, "ChildContent", (RenderFragment)(content => content.AddContent(36, Resource.Save)));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(37, "\r\n    ");
            builder.OpenComponent<MudDivider>(38);
            builder.AddComponentParameter(39, "Class", "divider-color");
            builder.CloseComponent();

            // Locked and loaded shows the paywall and stops here, so none of the plan fields are
            // rendered.
            if (_loaded && !IsUnlocked)
            {
                builder.OpenElement(40, "div");
                builder.AddAttribute(41, "class", "d-flex w100 justify-center");
                builder.AddAttribute(42, Scope);
                builder.OpenComponent<PayWallCard>(43);
                builder.AddComponentParameter(44, "Header", Resource.PremiumToUnlockThisFeature);
                builder.AddComponentParameter(45, "ButtonText", Resource.Upgrade);
                builder.AddComponentParameter(46, "OnButtonClick", EventCallback.Factory.Create(this, Upgrade));
                builder.CloseComponent();
                builder.CloseElement();
                return;
            }

            // Locked but still loading renders nothing further, so the paywall card appears only
            // after the load completes.
            if (!IsUnlocked)
            {
                return;
            }

            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "field-wrap");
            builder.AddAttribute(49, Scope);
            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "text-header");
            builder.AddAttribute(52, Scope);
            builder.OpenComponent<EmergencyFormTextHeader>(53);
            builder.AddComponentParameter(54, "Title", Resource.Contacts);
            builder.AddComponentParameter(55, "Body", Resource.EmergencyPlanCanBeAccessed);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(56, "\r\n            ");
            builder.OpenElement(57, "div");
            builder.AddAttribute(58, "class", "emergency-fields");
            builder.AddAttribute(59, Scope);
            if (_loaded)
            {
                builder.OpenComponent<MudTextField<string>>(60);
                builder.AddComponentParameter(61, "Variant", Variant.Outlined);
                builder.AddComponentParameter(62, "Label", Resource.EmergencyServices);
                // Immediate makes the MudBlazor field push its value on each keystroke, so
                // FormHasChanges and the Save button update while the user types.
                builder.AddComponentParameter(63, "Immediate", true);
                builder.AddComponentParameter(64, "Validation", CommonValidators.EmergencyPhoneNumberValidator());
                builder.AddComponentParameter(65, "Class", "mb-4");
                builder.AddComponentParameter(66, "Value", _emergencyPlanModel.EmergencyServiceNumber);
                // Each ValueChanged writes straight into the editable copy; the snapshot is
                // untouched until the next RefreshData.
                builder.AddComponentParameter(67, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _emergencyPlanModel.EmergencyServiceNumber = value));
                builder.CloseComponent();
                builder.AddMarkupContent(68, "\r\n                    ");
                builder.OpenComponent<MudTextField<string>>(69);
                builder.AddComponentParameter(70, "Variant", Variant.Outlined);
                builder.AddComponentParameter(71, "Label", Resource.RapidNumber);
                builder.AddComponentParameter(72, "Immediate", true);
                // The rapid number may be left empty but is limited to 25 characters.
                builder.AddComponentParameter(73, "Validation", CommonValidators.OptionalStringWithMaxLengthValidator(25));
                builder.AddComponentParameter(74, "Class", "mb-4");
                builder.AddComponentParameter(75, "Value", _emergencyPlanModel.RapidNumber);
                builder.AddComponentParameter(76, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _emergencyPlanModel.RapidNumber = value));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<ContactFieldLoading>(77);
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(78, "\r\n        ");
            builder.OpenElement(79, "div");
            builder.AddAttribute(80, "class", "field-wrap");
            builder.AddAttribute(81, Scope);
            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "text-header");
            builder.AddAttribute(84, Scope);
            builder.OpenComponent<EmergencyFormTextHeader>(85);
            builder.AddComponentParameter(86, "Title", Resource.PropertyContact);
            builder.AddComponentParameter(87, "Body", Resource.CanContactedEmergency);
            builder.CloseComponent();
            builder.CloseElement();
            if (_loaded)
            {
                builder.OpenElement(88, "div");
                builder.AddAttribute(89, "class", "d-flex");
                builder.AddAttribute(90, Scope);
                // The property contact binds name, country code and phone separately, each with
                // its own callback into the copy.
                builder.OpenComponent<ContactField>(91);
                builder.AddComponentParameter(92, "Name", _emergencyPlanModel.ContactName);
                builder.AddComponentParameter(93, "NameChanged", EventCallback.Factory.Create<string>(this, value => _emergencyPlanModel.ContactName = value));
                builder.AddComponentParameter(94, "CountryCode", _emergencyPlanModel.ContactPhoneCountryCode);
                builder.AddComponentParameter(95, "CountryCodeChanged", EventCallback.Factory.Create<string>(this, value => _emergencyPlanModel.ContactPhoneCountryCode = value));
                builder.AddComponentParameter(96, "PhoneNumber", _emergencyPlanModel.ContactPhone);
                builder.AddComponentParameter(97, "PhoneNumberChanged", EventCallback.Factory.Create<string>(this, value => _emergencyPlanModel.ContactPhone = value));
                builder.CloseComponent();
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<ContactFieldLoading>(98);
                builder.CloseComponent();
            }
            builder.CloseElement();

            // Custom contacts render only when loaded and the list is non-empty. A loaded but
            // empty list renders nothing here, while the unloaded case falls to the placeholder
            // below.
            if (_loaded && _emergencyPlanModel.CustomContacts != null && _emergencyPlanModel.CustomContacts.Any())
            {
                // Every iteration reuses the same sequence numbers, and each lambda closes over
                // its own foreach variable, so edits and removal target that row's contact object.
                foreach (var contact in _emergencyPlanModel.CustomContacts)
                {
                    builder.OpenElement(99, "div");
                    builder.AddAttribute(100, "class", "d-flex");
                    builder.AddAttribute(101, Scope);
                    builder.OpenComponent<ContactField>(102);
                    builder.AddComponentParameter(103, "IsCustomContact", true);
                    // Removal passes the contact object itself, and RemoveContact removes it from
                    // the list by that reference.
                    builder.AddComponentParameter(104, "RemoveFunc", EventCallback.Factory.Create(this, () => RemoveContact(contact)));
                    builder.AddComponentParameter(105, "ContactType", contact.Type);
                    builder.AddComponentParameter(106, "ContactTypeChanged", EventCallback.Factory.Create<string>(this, value => contact.Type = value));
                    builder.AddComponentParameter(107, "Name", contact.Name);
                    builder.AddComponentParameter(108, "NameChanged", EventCallback.Factory.Create<string>(this, value => contact.Name = value));
                    builder.AddComponentParameter(109, "CountryCode", contact.PhoneNumberCountryCode);
                    builder.AddComponentParameter(110, "CountryCodeChanged", EventCallback.Factory.Create<string>(this, value => contact.PhoneNumberCountryCode = value));
                    builder.AddComponentParameter(111, "PhoneNumber", contact.PhoneNumber);
                    builder.AddComponentParameter(112, "PhoneNumberChanged", EventCallback.Factory.Create<string>(this, value => contact.PhoneNumber = value));
                    builder.CloseComponent();
                    builder.CloseElement();
                }
            }
            else if (!_loaded)
            {
                builder.OpenComponent<ContactFieldLoading>(113);
                builder.CloseComponent();
            }

            builder.OpenComponent<BrirobexButton>(114);
            builder.AddComponentParameter(115, "Type", ButtonType.Secondary);
            // EventCallbacks created with this re-render the component after the handler, which is
            // why AddNewItem needs no explicit StateHasChanged.
            builder.AddComponentParameter(116, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddNewItem));
            builder.AddComponentParameter(117, "Size", ButtonSize.Sm);
            builder.AddComponentParameter(118, "Disabled", !_loaded);
            builder.AddAttribute(119, "ChildContent", (RenderFragment)(content => content.AddContent(120, Resource.AddContact)));
            builder.CloseComponent();

            builder.AddMarkupContent(121, "\r\n        ");
            builder.OpenComponent<MudDivider>(122);
            builder.AddComponentParameter(123, "Class", "divider-color");
            builder.CloseComponent();

            builder.AddMarkupContent(124, "\r\n        ");
            builder.OpenElement(125, "div");
            builder.AddAttribute(126, "class", "mt-8 mb-6 field-wrap");
            builder.AddAttribute(127, Scope);
            builder.OpenElement(128, "div");
            builder.AddAttribute(129, "class", "field-heading");
            builder.AddAttribute(130, Scope);
            builder.OpenComponent<MudText>(131);
            builder.AddComponentParameter(132, "Typo", Typo.body2);
            builder.AddComponentParameter(133, "Class", "font-regular");
            builder.AddAttribute(134, "ChildContent", (RenderFragment)(content => content.AddContent(135, Resource.EmergencyLocations)));
            builder.CloseComponent();
            builder.AddMarkupContent(136, "\r\n                ");
            builder.OpenComponent<MudText>(137);
            builder.AddComponentParameter(138, "Typo", Typo.body2);
            builder.AddComponentParameter(139, "Class", "font-book");
            builder.AddAttribute(140, "ChildContent", (RenderFragment)(content => content.AddContent(141, Resource.ShowOnTheMapNoteEmergency)));
            builder.CloseComponent();
            // The coordinates line appears only when a helicopter landing location exists, because
            // GetHelicopterCoordinates returns null otherwise.
            if (!string.IsNullOrWhiteSpace(HelicopterCoordinates))
            {
                builder.OpenComponent<MudText>(142);
                builder.AddComponentParameter(143, "Typo", Typo.body2);
                builder.AddComponentParameter(144, "Class", "font-book");
                builder.AddAttribute(145, "ChildContent", (RenderFragment)(content =>
                {
                    content.AddContent(146, Resource.HelicopterLandingCoordinates);
                    content.AddContent(147, " ");
                    content.AddContent(148, HelicopterCoordinates);
                }));
                builder.CloseComponent();
            }
            builder.OpenComponent<BrirobexButton>(149);
            builder.AddComponentParameter(150, "Type", ButtonType.Secondary);
            // Opening the full map only flips the flag; the resulting re-render shows the overlay
            // from BuildRenderTree.
            builder.AddComponentParameter(151, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _showFullMap = true));
            builder.AddComponentParameter(152, "Class", "my-4");
            builder.AddComponentParameter(153, "Size", ButtonSize.Sm);
            builder.AddComponentParameter(154, "Disabled", !_loaded);
            builder.AddAttribute(155, "ChildContent", (RenderFragment)(content => content.AddContent(156, ManageMarkerButtonText)));
            builder.CloseComponent();
            builder.CloseElement();
            // The preview map shows the same model without editing controls. A rectangular
            // skeleton with the same container class holds its space while loading.
            if (_loaded)
            {
                builder.OpenElement(157, "div");
                builder.AddAttribute(158, "class", "d-flex flex-column preview-map-container");
                builder.AddAttribute(159, Scope);
                builder.OpenComponent<EmergencyPlanMap>(160);
                builder.AddComponentParameter(161, "EmergencyPlan", _emergencyPlanModel);
                builder.AddComponentParameter(162, "Property", _propertyLocation);
                builder.AddComponentParameter(163, "HasEditingControls", false);
                builder.AddComponentParameter(164, "Class", "rounded-map");
                builder.CloseComponent();
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<MudSkeleton>(165);
                builder.AddComponentParameter(166, "SkeletonType", SkeletonType.Rectangle);
                builder.AddComponentParameter(167, "Animation", Animation.Wave);
                builder.AddComponentParameter(168, "Class", "preview-map-container");
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.AddMarkupContent(169, "\r\n        ");
            builder.OpenComponent<MudDivider>(170);
            builder.AddComponentParameter(171, "Class", "divider-color");
            builder.CloseComponent();

            builder.OpenElement(172, "div");
            builder.AddAttribute(173, "class", "d-flex flex-wrap");
            builder.AddAttribute(174, Scope);
            builder.OpenElement(175, "div");
            builder.AddAttribute(176, "class", "text-header");
            builder.AddAttribute(177, Scope);
            builder.OpenComponent<EmergencyFormTextHeader>(178);
            builder.AddComponentParameter(179, "Title", Resource.File);
            builder.AddComponentParameter(180, "Body", Resource.AddFileToEmergencyPlan);
            builder.CloseComponent();
            builder.CloseElement();
            if (_loaded)
            {
                builder.OpenComponent<UploadFile>(181);
                builder.AddComponentParameter(182, "File", _emergencyPlanModel.FileUploadModel);
                // File changes go through FileChanged rather than a plain assignment so the form
                // is revalidated after each upload or removal.
                builder.AddComponentParameter(183, "FileChanged", EventCallback.Factory.Create<FileUploadModel>(this, FileChanged));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<ContactFieldLoading>(184);
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.AddMarkupContent(185, "\r\n        ");
            builder.OpenComponent<MudDivider>(186);
            builder.AddComponentParameter(187, "Class", "divider-color");
            builder.CloseComponent();

            builder.OpenElement(188, "div");
            builder.AddAttribute(189, "class", "my-4 gap-4 d-flex justify-end");
            builder.AddAttribute(190, Scope);
            // This bottom button row repeats the top row's Cancel and Save with the same handlers.
            builder.OpenComponent<BrirobexButton>(191);
            builder.AddComponentParameter(192, "Type", ButtonType.Secondary);
            builder.AddComponentParameter(193, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddAttribute(194, "ChildContent", (RenderFragment)(content => content.AddContent(195, Resource.Cancel)));
            builder.CloseComponent();
            builder.AddMarkupContent(196, "\r\n            ");
            builder.OpenComponent<BrirobexButton>(197);
            builder.AddComponentParameter(198, "Type", ButtonType.Primary);
            builder.AddComponentParameter(199, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
            builder.AddComponentParameter(200, "Disabled", IsSaveDisabled);
            builder.AddAttribute(201, "ChildContent", (RenderFragment)(content => content.AddContent(202, Resource.Save)));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Loads the boundary before the plan, so both maps have the property location by the time
        /// _loaded becomes true.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            _propertyLocation = await PropertyService.GetBoundary(PropertyId);
            await RefreshData();
        }

        /// <summary>
        /// EqualsForUpdate decides what counts as a change; the null checks keep Save disabled
        /// until both models exist.
        /// </summary>
        bool FormHasChanges => _emergencyPlanModel != null && _originalEmergencyPlanModel != null && !_emergencyPlanModel.EqualsForUpdate(_originalEmergencyPlanModel);
        bool IsSaveDisabled => !FormHasChanges;
        /// <summary>
        /// Recomputed on every access, so the text follows marker edits made in the full map.
        /// </summary>
        string HelicopterCoordinates => GetHelicopterCoordinates();

        /// <summary>
        /// Without a snapshot there is nothing to restore, so Cancel does nothing before the first
        /// load completes.
        /// </summary>
        async Task Cancel()
        {
            if (_originalEmergencyPlanModel == null)
            {
                return;
            }
            // A fresh copy is used so later edits cannot alter the snapshot itself.
            _emergencyPlanModel = _originalEmergencyPlanModel.Copy();
            await InvokeAsync(StateHasChanged);
            // The one-millisecond delay yields after the render request, so Validate runs after
            // the restored values have had a chance to reach the fields.
            await Task.Delay(1);
            await _form.Validate();
        }

        /// <summary>
        /// Reloads the plan from the server and rebuilds both the original snapshot and the
        /// editable copy. It runs on first load and after every successful save.
        /// </summary>
        async Task RefreshData()
        {
            // Dropping _loaded and rendering first swaps every input for its placeholder before
            // the fetch starts.
            _loaded = false;
            await InvokeAsync(StateHasChanged);
            // Clears the fields the form currently tracks, so inputs recreated after loading
            // register against an empty form.
            if (_form.CountFields() > 0)
            {
                _form.RemoveAllFields();
            }

            _emergencyPlanDto = await PropertyService.GetPropertyEmergencyPlan(PropertyId);
            // The snapshot is built from the fetched DTO and the editable copy is cloned from it,
            // so the two start equal and Save begins disabled.
            _originalEmergencyPlanModel = _emergencyPlanDto.ToModel();
            _emergencyPlanModel = _originalEmergencyPlanModel.Copy();

            _loaded = true;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Does nothing unless the form validates. On a failed request the overlay is cleared and
        /// the user's edits stay in place for another try.
        /// </summary>
        async Task Save()
        {
            if (!await _form.Validate())
            {
                return;
            }
            // Renders once with the overlay visible before the awaited conversion and request
            // start.
            _isSaving = true;
            await InvokeAsync(StateHasChanged);

            // Conversion is awaited, so the overlay is already showing during any work ToDto does.
            EmergencyPlanDto emergencyPlanDto = await _emergencyPlanModel.ToDto();

            // Only success shows a message. On success, RefreshData runs afterwards and replaces
            // the editable copy with the server's data. On failure the edits are kept.
            if (await PropertyService.CreateOrUpdatePropertyEmergencyPlan(PropertyId, emergencyPlanDto))
            {
                Snackbar.Add(Resource.EmergencyPlanUpdated, Severity.Success);
            }
            else
            {
                _isSaving = false;
                await InvokeAsync(StateHasChanged);
                return;
            }

            // The overlay is cleared before reloading, and RefreshData's own first render then
            // shows the loading placeholders instead.
            _isSaving = false;
            await RefreshData();

        }

        void Upgrade()
        {
            // Sends the user to the settings page's billing tab, carrying this property's id in
            // the query string.
            NavigationManager.NavigateTo($"settings?InternalTabRoute=Billing&propertyId={PropertyId}");
        }

        /// <summary>
        /// Returns the first location of the first helicopter landing entry as "(lat, lon)" with
        /// six decimals in the current culture's number format. For example, 46.2044 and 6.1432
        /// become (46.204400, 6.143200). It returns null when the model is null or no such entry
        /// exists.
        /// </summary>
        private string GetHelicopterCoordinates()
        {
            string name = null;

            // Only the first helicopter landing entry is considered; any later ones are ignored.
            var model = _emergencyPlanModel?.EmergencyLocations?.FirstOrDefault(loc => loc.Type == EmergencyLocationType.HelicopterLanding);
            if (model != null)
            {
                var location = model.Locations.FirstOrDefault().Position;
                name = $"({location.Latitude:N6}, {location.Longitude:N6})";
            }
            return name;
        }

        void AddNewItem()
        {
            // The new contact gets only a country code, derived from the property contact's phone,
            // with nulls for the other arguments; the user fills the rest in its row.
            _emergencyPlanModel.CustomContacts.Add(new EmergencyContactModel(null, PhoneUtils.GetCountryCodeFromPhoneNumber(_emergencyPlanModel.ContactPhone), null, null));

        }

        void FileChanged(FileUploadModel fileModel)
        {
            _emergencyPlanModel.FileUploadModel = fileModel;
            // This is a void handler, so validation is started without awaiting and its result is
            // not used here.
            _form.Validate().FireForgetSafely();
        }

        async Task RemoveContact(EmergencyContactModel contact)
        {
            // After removal the form is revalidated, and the component re-renders so the row
            // disappears.
            _emergencyPlanModel.CustomContacts.Remove(contact);
            await _form.Validate();
            await InvokeAsync(StateHasChanged);
        }
    }
}
