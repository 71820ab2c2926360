/*
 * Renders a profile-editing tab by building its render tree by hand. The tab shows a
 * discard-confirmation dialog, a page title, and then either a loading skeleton or the profile
 * form. On initialization it loads an editable profile for CurrentUser through UserService and
 * keeps a copy as the baseline. Every input callback writes into the working model and recomputes
 * whether it now differs from that baseline, and that flag enables the Save and Cancel buttons.
 * Save sends a copy of the working model, then refreshes the cached user and reloads the baseline;
 * Cancel asks for confirmation and restores the baseline. The photo lives in a one-element list
 * shared with the upload component and is folded back into the model before saving.
 */
namespace Brirobex.WebBlazor.Client.Pages.Account
{
    using Components.Dialogs;
    using Components.Enums;
    using Components.Helpers;
    using Components.Resources;
    using Components.Services;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using MudBlazor;
    using Brirobex.WebBlazor.Components.Buttons;
    using Brirobex.WebBlazor.Components.Forms;
    using Brirobex.WebBlazor.Components.Inputs;
    using Brirobex.WebBlazor.Components.Inputs.Uploads;
    using Brirobex.WebBlazor.Components.Profile;
    using Brirobex.WebBlazor.Components.Shared;
    using Brirobex.WebBlazor.Components.Text;
    using Brirobex.WebShared.Enums;
    using BriroBex.Portable.Common.Enums;
    using Portable.Dtos.Account;
    using Portable.Dtos.Enums;
    using Portable.Dtos.Extensions;
    using Portable.Dtos.Images;
    using Portable.Dtos.User;
    using Severity = MudBlazor.Severity;
    using ButtonType = Components.Enums.ButtonType;

    /// <summary>
    /// Inherits ComponentBase and overrides BuildRenderTree directly, so every element and
    /// parameter below is emitted by code rather than markup.
    /// </summary>
    public class EditProfileTab : ComponentBase
    {
        /// <summary>
        /// Added as a valueless attribute to each element opened in this class, so scoped
        /// stylesheet selectors keyed on this attribute match them.
        /// </summary>
        private const string ScopeId = "b-pecq2971zx";

        // Web properties
        private EditProfileDto _model = new();
        /// <summary>
        /// Baseline snapshot that UpdateCanSave compares against and Cancel restores from; only
        /// UpdateData replaces it, so it reflects the last loaded or saved state.
        /// </summary>
        private EditProfileDto _initialModel = new();
        
        /// <summary>
        /// Holds the current photo and is handed to UploadImage as its Images list; its first
        /// element drives both avatars. It may hold a single null entry when the loaded profile has
        /// no image, which FirstOrDefault()?.Uri turns into a null ImageUri.
        /// </summary>
        private IList<ImageDto> _profileImage = new List<ImageDto>();

        private bool _profilePictureUpdated = false;
        /// <summary>
        /// Stays false when CurrentUser is null, so the skeleton remains the only content in that
        /// case.
        /// </summary>
        private bool _loaded = false;
        /// <summary>
        /// True when the working model differs from the baseline; gates both header buttons and the
        /// early return in Save.
        /// </summary>
        private bool _canSave = false;
        /// <summary>
        /// While true, every input and button is disabled and the Save button shows its loading
        /// state, so no edits can land mid-request.
        /// </summary>
        private bool _saving = false;

        /// <summary>
        /// Filled by the reference capture during the first render; Cancel depends on it, and
        /// Cancel can only be clicked after that render.
        /// </summary>
        private ConfirmationDialog _confirmationDialogRef;

        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IUserService UserService { get; set; }

        /// <summary>
        /// The max size that the profile picture should be.
        /// </summary>
        [Parameter] public int MaxImageSizePixels { get; set; } = 512;
        /// <summary>
        /// The user whose profile is edited.
        /// </summary>
        [Parameter] public UserInfoDto CurrentUser { get; set; }

        /// <summary>
        /// Sequence numbers are fixed constants the diffing uses to match frames between renders,
        /// so each must stay unique and unchanged. The form and skeleton branches use disjoint
        /// ranges so switching between them is diffed correctly.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ConfirmationDialog>(0);
            builder.AddComponentParameter(1, "Icon", "icon-save-01");
            builder.AddComponentParameter(2, "IconColor", IconColor.Primary);
            builder.AddComponentParameter(3, "Heading", Resource.DiscardChanges);
            builder.AddComponentParameter(4, "Subheading", Resource.DoYouWantToDiscardYourUnsavedChanges);
            builder.AddComponentParameter(5, "YesActionButtonType", ButtonType.Primary);
            builder.AddComponentParameter(6, "NoActionText", Resource.KeepEditing);
            // Runs after the dialog is instantiated and stores the live instance so Cancel can
            // call Show on it.
            builder.AddComponentReferenceCapture(7, dialog => _confirmationDialogRef = (ConfirmationDialog)dialog);
            builder.CloseComponent();

            builder.OpenComponent<BrirobexPageTitle>(9);
            builder.AddComponentParameter(10, "Title", Resource.Profile);
            builder.CloseComponent();

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "profile-container");
            builder.AddAttribute(14, ScopeId);

            // Switches from skeleton to form once OnInitializedAsync sets _loaded after the
            // profile fetch.
            if (_loaded)
                BuildProfileForm(builder);
            else
                BuildLoadingSkeleton(builder);

            builder.CloseElement();
        }

        /// <summary>
        /// Each section's content is passed as a RenderFragment pointing at a method of this class.
        /// Those methods run when the child renders and read the current field values at that
        /// moment.
        /// </summary>
        private void BuildProfileForm(RenderTreeBuilder builder)
        {
            // Header with avatar and actions
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "profile-header");
            builder.AddAttribute(17, ScopeId);
            builder.OpenComponent<PageHeader>(18);
            builder.AddComponentParameter(19, "Header", Resource.Profile);
            builder.AddComponentParameter(20, "SubHeader", Resource.ProfileSubtitle);
            // The avatar and action buttons are injected into PageHeader as fragments rather than
            // built inline, so they render inside the header's own layout slots.
            builder.AddComponentParameter(21, "HeaderPrefix", (RenderFragment)BuildHeaderAvatar);
            builder.AddComponentParameter(26, "HeaderActions", (RenderFragment)BuildHeaderActions);
            builder.CloseComponent();
            builder.CloseElement();

            // Name
            builder.OpenComponent<FormSection>(42);
            builder.AddComponentParameter(43, "Title", Resource.Name);
            builder.AddComponentParameter(44, "ChildContent", (RenderFragment)BuildNameInputs);
            builder.CloseComponent();

            // Phone number
            builder.OpenComponent<FormSection>(65);
            builder.AddComponentParameter(66, "Title", Resource.PhoneNumber);
            builder.AddComponentParameter(67, "ChildContent", (RenderFragment)BuildPhoneInput);
            builder.CloseComponent();

            // Photo
            builder.OpenComponent<FormSection>(77);
            builder.AddComponentParameter(78, "Title", Resource.YourPhoto);
            builder.AddComponentParameter(79, "Subtitle", Resource.ThisWillBeDisplayedOnYourProfile);
            builder.AddComponentParameter(80, "ChildContent", (RenderFragment)BuildPhotoInput);
            builder.CloseComponent();

            // Emails
            builder.OpenComponent<FormSection>(121);
            builder.AddComponentParameter(122, "Title", Resource.Emails);
            builder.AddComponentParameter(123, "LeftContentClass", "align-self-start");
            builder.AddComponentParameter(124, "Class", "align-center");
            builder.AddComponentParameter(125, "ChildContent", (RenderFragment)BuildEmailOptions);
            builder.CloseComponent();
        }

        private void BuildHeaderAvatar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<UserAvatar>(22);
            // Builds the display name by simple concatenation; for example "Ann" and "Lee" give
            // "Ann Lee", and two null names give a single space.
            builder.AddComponentParameter(23, "Name", _model.FirstName + " " + _model.LastName);
            // Null when the list is empty after a delete or holds a null entry, which leaves the
            // avatar without an image.
            builder.AddComponentParameter(24, "ImageUri", _profileImage.FirstOrDefault()?.Uri);
            builder.AddComponentParameter(25, "IsGinormous", true);
            builder.CloseComponent();
        }

        private void BuildHeaderActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BrirobexButton>(27);
            builder.AddComponentParameter(28, "Type", ButtonType.Secondary);
            // Creating the callback with this as receiver makes the component re-render after the
            // handler runs, so state changed by Cancel shows without an explicit StateHasChanged.
            builder.AddComponentParameter(29, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            // Cancel is disabled when nothing differs from the baseline, since there would be
            // nothing to discard, and during a save.
            builder.AddComponentParameter(30, "Disabled", !_canSave || _saving);
            builder.AddComponentParameter(31, "ChildContent", (RenderFragment)(content => content.AddContent(32, Resource.Cancel)));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexButton>(34);
            builder.AddComponentParameter(35, "Type", ButtonType.Primary);
            builder.AddComponentParameter(36, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
            // Same condition as Cancel, so both buttons enable and disable together.
            builder.AddComponentParameter(37, "Disabled", !_canSave || _saving);
            builder.AddComponentParameter(38, "Loading", _saving);
            builder.AddComponentParameter(39, "ChildContent", (RenderFragment)(content => content.AddContent(40, Resource.Save)));
            builder.CloseComponent();
        }

        private void BuildNameInputs(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BrirobexInput<string>>(45);
            builder.AddComponentParameter(46, "aria-label", Resource.FirstName);
            builder.AddComponentParameter(47, "Class", "mb-3");
            builder.AddComponentParameter(48, "Value", _model.FirstName);
            // The input is bound one-way through Value; edits come back only through
            // FirstNameChanged, which also refreshes _canSave.
            builder.AddComponentParameter(49, "ValueChanged", EventCallback.Factory.Create<string>(this, FirstNameChanged));
            // Both name fields cap input at 50 characters, but the first name uses its own
            // validator while the last name uses the general name validator.
            builder.AddComponentParameter(50, "Validation", CommonValidators.FirstNameWithMaxLengthValidator(50));
            builder.AddComponentParameter(51, "Placeholder", Resource.FirstName);
            builder.AddComponentParameter(52, "Required", true);
            builder.AddComponentParameter(53, "Disabled", _saving);
            builder.CloseComponent();

            builder.OpenComponent<BrirobexInput<string>>(55);
            builder.AddComponentParameter(56, "aria-label", Resource.LastName);
            builder.AddComponentParameter(57, "Class", "mb-3");
            builder.AddComponentParameter(58, "Value", _model.LastName);
            builder.AddComponentParameter(59, "ValueChanged", EventCallback.Factory.Create<string>(this, LastNameChanged));
            builder.AddComponentParameter(60, "Validation", CommonValidators.NameWithMaxLengthValidator(50));
            builder.AddComponentParameter(61, "Placeholder", Resource.LastName);
            builder.AddComponentParameter(62, "Required", true);
            builder.AddComponentParameter(63, "Disabled", _saving);
            builder.CloseComponent();
        }

        private void BuildPhoneInput(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PhoneInput>(68);
            // Prefix and number are bound separately, each with its own change handler, so
            // changing either one alone is enough to enable saving.
            builder.AddComponentParameter(69, "Prefix", _model.SelectedPhonePrefix);
            builder.AddComponentParameter(70, "PrefixChanged", EventCallback.Factory.Create<string>(this, PhonePrefixChanged));
            builder.AddComponentParameter(71, "Number", _model.PhoneNumber);
            builder.AddComponentParameter(72, "NumberChanged", EventCallback.Factory.Create<string>(this, PhoneNumberChanged));
            builder.AddComponentParameter(73, "Placeholder", Resource.PhoneNumber);
            builder.AddComponentParameter(74, "Required", true);
            builder.AddComponentParameter(75, "Disabled", _saving);
            builder.CloseComponent();
        }

        private void BuildPhotoInput(RenderTreeBuilder builder)
        {
            builder.OpenElement(81, "div");
            builder.AddAttribute(82, "class", "d-flex flex-row");
            builder.AddAttribute(83, ScopeId);

            builder.OpenElement(84, "div");
            builder.AddAttribute(85, "style", "width: 50%");
            builder.AddAttribute(86, ScopeId);
            builder.OpenComponent<UserAvatar>(87);
            builder.AddComponentParameter(88, "Size", MudBlazor.Size.Large);
            builder.AddComponentParameter(89, "Name", _model.FirstName + " " + _model.LastName);
            builder.AddComponentParameter(90, "ImageUri", _profileImage.FirstOrDefault()?.Uri);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(92, "div");
            builder.AddAttribute(93, "class", "d-flex");
            builder.AddAttribute(94, "style", "justify-content: end; width: 50%");
            builder.AddAttribute(95, ScopeId);

            builder.OpenComponent<BrirobexButton>(96);
            builder.AddComponentParameter(97, "Type", ButtonType.Text);
            // Deleting only clears the local list and marks the model for deletion; nothing is
            // sent until Save.
            builder.AddComponentParameter(98, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteProfilePicture));
            builder.AddComponentParameter(99, "Disabled", _saving);
            builder.AddComponentParameter(100, "ChildContent", (RenderFragment)BuildDeleteText);
            builder.CloseComponent();

            builder.OpenComponent<UploadImage>(107);
            builder.AddComponentParameter(108, "MaxImageSize", MaxImageSizePixels);
            // A limit of one image with OverWriteOldest set means a new upload takes the place of
            // the current photo rather than being rejected.
            builder.AddComponentParameter(109, "MaxImages", 1);
            builder.AddComponentParameter(110, "Images", _profileImage);
            // Square crop: an aspect ratio of 1 with the lock set keeps width equal to height.
            builder.AddComponentParameter(111, "OverWriteOldest", true);
            builder.AddComponentParameter(112, "ButtonText", Resource.Update);
            builder.AddComponentParameter(113, "ButtonType", ButtonType.Link);
            builder.AddComponentParameter(114, "ButtonTextColor", FontColor.Primary);
            builder.AddComponentParameter(115, "ButtonFontWeight", FontWeight.SemiBold);
            builder.AddComponentParameter(116, "AspectRatio", 1d);
            builder.AddComponentParameter(117, "LockAspectRatio", true);
            // The uploaded ImageDto argument is not passed on; UpdateProfilePicture takes no
            // parameter and reads the first element of _profileImage instead.
            builder.AddComponentParameter(118, "OnImageUploaded", EventCallback.Factory.Create<ImageDto>(this, UpdateProfilePicture));
            builder.AddComponentParameter(119, "Disabled", _saving);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildDeleteText(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BrirobexText>(101);
            builder.AddComponentParameter(102, "Weight", FontWeight.SemiBold);
            builder.AddComponentParameter(103, "Color", (FontColor?)FontColor.Error);
            builder.AddComponentParameter(104, "ChildContent", (RenderFragment)(content => content.AddContent(105, Resource.Delete)));
            builder.CloseComponent();
        }

        private void BuildEmailOptions(RenderTreeBuilder builder)
        {
            // The weekly visitor report option is rendered only for property admins; its sequence
            // numbers live inside the conditional, so omitting it does not disturb the task-email
            // checkbox.
            if (_model.UserIsPropertyAdmin)
            {
                builder.OpenComponent<BrirobexCheckbox>(126);
                builder.AddComponentParameter(127, "Checked", _model.GetWeeklyVisitorReportsEmailed);
                builder.AddComponentParameter(128, "CheckedChanged", EventCallback.Factory.Create<bool>(this, WeeklyPropertyEmailsChanged));
                builder.AddComponentParameter(129, "Size", CheckboxSize.Medium);
                builder.AddComponentParameter(130, "LabelFontSize", FontSize.Small);
                builder.AddComponentParameter(131, "Label", Resource.GetWeeklyPropertyVisitorReports);
                builder.AddComponentParameter(132, "FullWidth", true);
                builder.AddComponentParameter(133, "Disabled", _saving);
                builder.AddComponentParameter(134, "Class", "my-3");
                builder.CloseComponent();
            }

            builder.OpenComponent<BrirobexCheckbox>(135);
            builder.AddComponentParameter(136, "Checked", _model.GetTaskAssignmentEmails);
            builder.AddComponentParameter(137, "CheckedChanged", EventCallback.Factory.Create<bool>(this, TaskAssignmentEmailsChanged));
            builder.AddComponentParameter(138, "Size", CheckboxSize.Medium);
            builder.AddComponentParameter(139, "LabelFontSize", FontSize.Small);
            builder.AddComponentParameter(140, "Label", Resource.GetTaskAssignmentEmails);
            builder.AddComponentParameter(141, "FullWidth", true);
            builder.AddComponentParameter(142, "Disabled", _saving);
            builder.AddComponentParameter(143, "Class", "mb-3");
            builder.CloseComponent();
        }

        /// <summary>
        /// Placeholder bars, including one two-column row, shown until the profile finishes
        /// loading.
        /// </summary>
        private void BuildLoadingSkeleton(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudSkeleton>(144);
            builder.AddComponentParameter(145, "Class", "mb-1");
            builder.AddComponentParameter(146, "Height", "50px");
            builder.AddComponentParameter(147, "Width", "100%");
            builder.CloseComponent();

            builder.OpenComponent<MudSkeleton>(149);
            builder.AddComponentParameter(150, "Class", "mb-1");
            builder.AddComponentParameter(151, "Height", "50px");
            builder.AddComponentParameter(152, "Width", "100%");
            builder.CloseComponent();

            builder.OpenElement(154, "div");
            builder.AddAttribute(155, "class", "d-flex flex-row mb-3");
            builder.AddAttribute(156, ScopeId);
            builder.OpenComponent<MudSkeleton>(157);
            builder.AddComponentParameter(158, "Class", "mr-1");
            builder.AddComponentParameter(159, "Height", "50px");
            builder.AddComponentParameter(160, "Width", "calc(50% - 2px)");
            builder.CloseComponent();
            builder.OpenComponent<MudSkeleton>(162);
            builder.AddComponentParameter(163, "Height", "50px");
            builder.AddComponentParameter(164, "Width", "calc(50% - 2px)");
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenComponent<MudSkeleton>(166);
            builder.AddComponentParameter(167, "Class", "mb-4 ml-2");
            builder.AddComponentParameter(168, "Height", "50px");
            builder.AddComponentParameter(169, "Width", "calc(100% - 16px)");
            builder.CloseComponent();
        }

        /// <summary>
        /// Runs once per component instance; the component renders the skeleton while UpdateData is
        /// awaited, then re-renders with the form after this method completes.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Properties not set, probably not logged in
            if (CurrentUser == null)
                return;

            await UpdateData();

            // Mark page as loaded
            _loaded = true;
        }


        /// <summary>
        /// Replaces the working model with the server copy and rebuilds the image list from it. It
        /// then snapshots the baseline, so after a load _canSave reflects a model that has just
        /// been copied.
        /// </summary>
        private async Task UpdateData()
        {
            _model = await UserService.GetProfileForEdit(CurrentUser.UserId);

            // Update web properties
            _profileImage = new List<ImageDto> { _model.ProfileImage };

            // The baseline comes from Copy() rather than aliasing _model; sharing one object would
            // make every edit change the baseline too, and IsEqual could then never see a
            // difference.
            _initialModel = _model.Copy();

            UpdateCanSave();
        }

        private async Task Save()
        {
            // Guards against a call while nothing has changed, alongside the button's Disabled
            // state.
            if (!_canSave) return;

            // The flag reaches the screen when EditProfile first yields, because the event
            // handling re-renders at that point and again when Save completes.
            _saving = true;

            // Update profile image
            UpdateProfilePicture();


            // Save changes
            var dto = _model.Copy();
            // A copy is sent so the request object is separate from the model the inputs keep
            // editing. On failure no message is shown and the edits stay in place, so the user can
            // try again.
            var successful = await UserService.EditProfile(CurrentUser.UserId, dto);

            if (successful)
            {
                Snackbar.Add(Resource.Saved, Severity.Success);

                // After a successful save the cached user is refreshed first, then UpdateData
                // reloads the profile and resets the baseline, which turns _canSave back off.
                await UserService.RefreshCachedUser();

                // Update local data
                await UpdateData();
            }

            // Cleared whether or not the save succeeded, which re-enables the inputs.
            _saving = false;
        }

        private async Task Cancel()
        {   
            // Any result other than Yes leaves the edits untouched.
            var result = await _confirmationDialogRef.Show();

            if (result != ConfirmationDialog.DialogResult.Yes) return;

            // Restores from a copy so that later edits do not alter the baseline. This also brings
            // back the baseline's ImageAction, undoing a pending Delete.
            _model = _initialModel.Copy();

            // Update web properties
            _profileImage = new List<ImageDto> { _model.ProfileImage };

            UpdateCanSave();
        }

        // Update profile picture when a change is made
        private void UpdateProfilePicture()
        {
            // Takes the first list element, which is null when the list is empty after
            // DeleteProfilePicture.
            _model.ProfileImage = _profileImage.FirstOrDefault();

            // ImageAction is recomputed only when there is an image with a Uri. Otherwise it is
            // left as it was, so a Delete set by DeleteProfilePicture survives the call made from
            // Save.
            if (_model.ProfileImage?.Uri != null)
            {
                // The model's image is compared with the baseline's using != to decide whether an
                // add or update is needed.
                _profilePictureUpdated = _model.ProfileImage != _initialModel.ProfileImage;

                // When the image still matches the baseline, NoChange is set, so saving other
                // edits does not resubmit the picture.
                _model.ImageAction = _profilePictureUpdated 
                    ? ImageProcessingAction.AddUpdated 
                    : ImageProcessingAction.NoChange;
            }

            UpdateCanSave();
        }

        /// <summary>
        /// The emptied list makes both avatars lose their image at once. The model's ProfileImage
        /// is only cleared when Save calls UpdateProfilePicture.
        /// </summary>
        private void DeleteProfilePicture()
        {
            _profileImage = new List<ImageDto>();
            // Setting the action is what makes the model differ from the baseline, so this alone
            // enables Save and Cancel.
            _model.ImageAction = ImageProcessingAction.Delete;
            UpdateCanSave();
        }

        /// <summary>
        /// Each field handler below follows the same pattern: write one model property, then
        /// recompute _canSave. Validation is left to the input components.
        /// </summary>
        private void FirstNameChanged(string firstName)
        {
            _model.FirstName = firstName;
            UpdateCanSave();
        }

        private void LastNameChanged(string lastName)
        {
            _model.LastName = lastName;
            UpdateCanSave();
        }

        private void PhonePrefixChanged(string phonePrefix)
        {
            _model.SelectedPhonePrefix = phonePrefix;
            UpdateCanSave();
        }

        private void PhoneNumberChanged(string phoneNumber)
        {
            _model.PhoneNumber = phoneNumber;
            UpdateCanSave();
        }
        
        private void WeeklyPropertyEmailsChanged(bool weeklyPropertyEmails)
        {
            _model.GetWeeklyVisitorReportsEmailed = weeklyPropertyEmails;
            UpdateCanSave();
        }

        private void TaskAssignmentEmailsChanged(bool taskAssignmentEmails)
        {
            _model.GetTaskAssignmentEmails = taskAssignmentEmails;
            UpdateCanSave();
        }

        private void UpdateCanSave()
        {
            // A null model counts as changed. Otherwise the flag follows IsEqual; for example,
            // changing the first name from "Ann" to "Anna" enables saving, and typing "Ann" again
            // disables it, as far as IsEqual compares that field.
            _canSave = _model == null || !_model.IsEqual(_initialModel);
        }
    }
}
