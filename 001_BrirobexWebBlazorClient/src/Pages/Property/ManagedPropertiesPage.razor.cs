/*
 * Shows the managed-properties page for the logged-in user's active company: a search box, "add
 * group" and "add property" buttons, claim and suggestion banners, and the property cards split
 * into sections. OnInitializedAsync reads the user and, if there is an active company, runs
 * LoadProperties, which fills the section list, the banner counts and the first monitoring company
 * name concurrently. BuildRenderTree reads only those fields, showing a skeleton while _loading is
 * true, a no-company empty state when there is no active company, and otherwise the dialog,
 * banners and either the card list or a no-properties empty state. The search text reaches the URL
 * query on blur, and the card list can ask for a full reload through LoadProperties.
 */
namespace Brirobex.WebBlazor.Client.Pages.Property
{
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Brirobex.WebBlazor.Components.Banners;
    using Brirobex.WebBlazor.Components.Buttons;
    using Brirobex.WebBlazor.Components.Constants;
    using Brirobex.WebBlazor.Components.Dialogs;
    using Brirobex.WebBlazor.Components.Enums;
    using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
    using Brirobex.WebBlazor.Components.Models.Properties;
    using Brirobex.WebBlazor.Components.Property;
    using Brirobex.WebBlazor.Components.Resources;
    using Brirobex.WebBlazor.Components.Services;
    using Brirobex.WebBlazor.Components.Services.Property;
    using Brirobex.WebBlazor.Components.Shared;
    using Portable.Dtos.FarmContent;
    using Portable.Dtos.Properties;

    /// <summary>
    /// Both routes open this same component, so either address gives the same page and the same
    /// query handling.
    /// </summary>
    [Route("/properties/managed")]
    [Route("/Farm/List")]
    public class ManagedPropertiesPage() : ComponentBase
    {
        /// <summary>
        /// Set from the query string and also two-way bound to the search box, so it holds both the
        /// typed text and the URL value; null or empty means no filtering is requested.
        /// </summary>
        [Parameter]
        [SupplyParameterFromQuery]
        public string? Filter { get; set; }

        [Inject]
        private IAccountSetupFlowService AccountSetupFlowService { get; set; } = default!;

        [Inject]
        private ISuggestedPropertyService SuggestedPropertyService { get; set; } = default!;

        [Inject]
        private IClaimablePropertyService ClaimablePropertyService { get; set; } = default!;

        [Inject]
        private ICompanyService CompanyService { get; set; } = default!;

        [Inject]
        private IUserService UserService { get; set; } = default!;

        [Inject]
        private IPropertyService PropertyService { get; set; } = default!;

        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;

        /// <summary>
        /// Holds at most two sections in order: company properties (with groups) first, then
        /// properties owned elsewhere; rebuilt from empty on each load.
        /// </summary>
        private List<PropertyListSection> _propertyList = [];

        /// <summary>
        /// Banner counts; each banner is rendered only when its count is above zero, so zero hides
        /// it.
        /// </summary>
        private int _unclaimedPropertyCount = 0;

        private int _suggestedPropertyCount = 0;

        /// <summary>
        /// Filled only when suggestions exist; otherwise it keeps its earlier value, which starts
        /// as null.
        /// </summary>
        private string? _firstMonitoringCompany;

        /// <summary>
        /// Null means the user has no active company; this picks the no-company empty state and
        /// hides the "add property" button.
        /// </summary>
        private long? _activeCompanyId;

        private bool _isCompanyAdmin;

        /// <summary>
        /// True when any managed property exists, including ones owned by other companies, so the
        /// card list can show with only the "other" section.
        /// </summary>
        private bool _hasProperties = false;

        /// <summary>
        /// Starts true so the first render shows skeletons before the user and property data
        /// arrive.
        /// </summary>
        private bool _loading = true;

        /// <summary>
        /// Set by the "add group" button and by the dialog's two-way binding; the dialog itself is
        /// rendered only in the loaded, has-company branch.
        /// </summary>
        private bool _isAddGroupDialogVisible;

        /// <summary>
        /// Builds the markup by hand; the sequence numbers are fixed constants per call site so the
        /// renderer can diff branches that appear or vanish between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BrirobexPageTitle>(0);
            builder.AddComponentParameter(1, "Title", Resource.NavPropertiesManaged);
            builder.CloseComponent();

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "ma-5 ma-md-10 h100");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "header d-flex gap-y-2 justify-space-between");

            builder.OpenComponent<MudBlazor.MudText>(6);
            builder.AddComponentParameter(7, "Typo", MudBlazor.Typo.h5);
            builder.AddComponentParameter(8, "Class", "font-semi-bold");
            builder.AddComponentParameter(9, "ChildContent", (RenderFragment)(content => content.AddContent(10, Resource.NavPropertiesManaged)));
            builder.CloseComponent();

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "d-flex flex-wrap-reverse gap-x-4");

            // The field updates Filter after the debounce interval, but the URL changes only on
            // blur, through UpdateFilterQuery.
            builder.OpenComponent<MudBlazor.MudTextField<string>>(13);
            builder.AddComponentParameter(14, "Label", Resource.Search);
            builder.AddComponentParameter(15, "DebounceInterval", (double)TextFieldConstants.RegularDebounceInterval);
            builder.AddComponentParameter(16, "Variant", MudBlazor.Variant.Outlined);
            builder.AddComponentParameter(17, "IconSize", MudBlazor.Size.Small);
            builder.AddComponentParameter(18, "Margin", MudBlazor.Margin.Dense);
            builder.AddComponentParameter(19, "AdornmentIcon", "icon-search-sm");
            builder.AddComponentParameter(20, "Adornment", MudBlazor.Adornment.Start);
            builder.AddComponentParameter(21, "Clearable", true);
            builder.AddComponentParameter(22, "OnBlur", EventCallback.Factory.Create<FocusEventArgs>(this, UpdateFilterQuery));
            builder.AddComponentParameter(23, "Style", "max-width: 300px;");
            builder.AddComponentParameter(24, "Value", Filter);
            // Writes the text back into Filter so the value passed to PropertyCardList follows the
            // box before the URL is updated.
            builder.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Filter = value));
            builder.CloseComponent();

            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "d-flex gap-x-4");

            // Only company admins get the button that opens the add-group dialog.
            if (_isCompanyAdmin)
            {
                builder.OpenComponent<BrirobexButton>(28);
                builder.AddComponentParameter(29, "Type", ButtonType.Secondary);
                builder.AddComponentParameter(30, "StartIcon", "icon-plus");
                builder.AddComponentParameter(31, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _isAddGroupDialogVisible = true));
                builder.AddComponentParameter(32, "ChildContent", (RenderFragment)(content => content.AddContent(33, Resource.AddGroup)));
                builder.CloseComponent();
            }

            if (_activeCompanyId.HasValue)
            {
                builder.OpenComponent<BrirobexButton>(34);
                builder.AddComponentParameter(35, "StartIcon", "icon-plus");
                builder.AddComponentParameter(36, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddProperty));
                builder.AddComponentParameter(37, "ChildContent", (RenderFragment)(content => content.AddContent(38, Resource.AddProperty)));
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The three branches are exclusive: loading wins, then the missing-company case, then
            // the normal content.
            if (_loading)
            {
                builder.OpenComponent<MudBlazor.MudSkeleton>(39);
                builder.AddComponentParameter(40, "SkeletonType", MudBlazor.SkeletonType.Text);
                builder.AddComponentParameter(41, "Height", "40px");
                builder.AddComponentParameter(42, "Width", "380px");
                builder.CloseComponent();

                builder.OpenComponent<MudBlazor.MudDivider>(43);
                builder.AddComponentParameter(44, "Class", "my-2");
                builder.CloseComponent();

                builder.OpenComponent<MudBlazor.MudGrid>(45);
                builder.AddComponentParameter(46, "Spacing", 3);
                builder.AddComponentParameter(47, "ChildContent", (RenderFragment)(grid =>
                {
                    // Four placeholder cards with the same breakpoints as real cards, so the
                    // layout stays steady when data arrives.
                    for (var i = 0; i < 4; i++)
                    {
                        grid.OpenComponent<MudBlazor.MudItem>(48);
                        grid.AddComponentParameter(49, "xs", 12);
                        grid.AddComponentParameter(50, "sm", 6);
                        grid.AddComponentParameter(51, "md", 4);
                        grid.AddComponentParameter(52, "lg", 3);
                        grid.AddComponentParameter(53, "xl", 2);
                        grid.AddComponentParameter(54, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<MudBlazor.MudSkeleton>(55);
                            item.AddComponentParameter(56, "SkeletonType", MudBlazor.SkeletonType.Rectangle);
                            item.AddComponentParameter(57, "Height", "25vh");
                            item.AddComponentParameter(58, "Width", "100%");
                            item.CloseComponent();
                        }));
                        grid.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }
            else if (!_activeCompanyId.HasValue)
            {
                // Shown once loading ends with no active company; its action sends the user to
                // create one.
                builder.OpenComponent<EmptyState>(59);
                builder.AddComponentParameter(60, "ImgSrc", ImagePath.NoCompanyCircle.Item1);
                builder.AddComponentParameter(61, "Heading", Resource.NoCompanyHeading);
                builder.AddComponentParameter(62, "Message", Resource.NeedCompanyMessage);
                builder.AddComponentParameter(63, "AddActionText", Resource.AddCompany);
                builder.AddComponentParameter(64, "OnAddClicked", EventCallback.Factory.Create(this, () => NavigationManager.NavigateTo("addcompany")));
                builder.CloseComponent();
            }
            else
            {
                // Rendered in every loaded, has-company render, so visibility is driven only by
                // IsVisible; Added reports the new group id to GroupAdded.
                builder.OpenComponent<AddGroupDialog>(65);
                builder.AddComponentParameter(66, "CompanyId", _activeCompanyId.Value);
                builder.AddComponentParameter(67, "Added", EventCallback.Factory.Create<long>(this, GroupAdded));
                builder.AddComponentParameter(68, "IsVisible", _isAddGroupDialogVisible);
                builder.AddComponentParameter(69, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => _isAddGroupDialogVisible = value));
                builder.CloseComponent();

                if (_unclaimedPropertyCount > 0)
                {
                    builder.OpenComponent<ClaimPropertiesBanner>(70);
                    builder.AddComponentParameter(71, "OnClick", EventCallback.Factory.Create(this, () => NavigationManager.NavigateTo("/properties/claim")));
                    builder.AddComponentParameter(72, "PropertyCount", _unclaimedPropertyCount);
                    builder.AddComponentParameter(73, "Class", "my-5");
                    builder.CloseComponent();
                }

                if (_suggestedPropertyCount > 0)
                {
                    builder.OpenComponent<SuggestedPropertiesBanner>(74);
                    builder.AddComponentParameter(75, "OnClick", EventCallback.Factory.Create(this, ViewSuggestedProperties));
                    builder.AddComponentParameter(76, "PropertyCount", _suggestedPropertyCount);
                    builder.AddComponentParameter(77, "FirstMonitoringCompanyName", _firstMonitoringCompany);
                    builder.AddComponentParameter(78, "Class", "my-5");
                    builder.CloseComponent();
                }

                // False here means the user manages no properties at all, so the empty state
                // offers to add one.
                if (_hasProperties)
                {
                    builder.OpenComponent<PropertyCardList>(79);
                    builder.AddComponentParameter(80, "CompanyId", _activeCompanyId.Value);
                    builder.AddComponentParameter(81, "Properties", _propertyList);
                    builder.AddComponentParameter(82, "Filter", Filter);
                    // When the list reports a change, the page reloads all data, banner counts
                    // included.
                    builder.AddComponentParameter(83, "PropertyCardListUpdated", EventCallback.Factory.Create(this, LoadProperties));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<EmptyState>(84);
                    builder.AddComponentParameter(85, "ImgSrc", ImagePath.NoPropertiesCircle.Item1);
                    builder.AddComponentParameter(86, "Heading", Resource.NoPropertiesHeading);
                    builder.AddComponentParameter(87, "Message", Resource.NoPropertiesMessage);
                    builder.AddComponentParameter(88, "AddActionText", Resource.AddProperty);
                    builder.AddComponentParameter(89, "OnAddClicked", EventCallback.Factory.Create(this, AddProperty));
                    builder.CloseComponent();
                }
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Order matters: the user must be read first because the company id decides whether any
        /// loading happens, and _loading is cleared only after loading is finished.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // Ensures the dialog starts hidden on every fresh initialization.
            _isAddGroupDialogVisible = false;

            var loggedInUser = await UserService.GetLoggedInUserAsync();

            _activeCompanyId = loggedInUser.ActiveCompanyId;
            _isCompanyAdmin = loggedInUser.IsCompanyAdmin;

            if (_activeCompanyId.HasValue)
            {
                await LoadProperties();
            }

            // Cleared even with no active company, so the no-company empty state replaces the
            // skeletons.
            _loading = false;
        }

        /// <summary>
        /// Starts all three fetches before awaiting any, so they overlap; each writes its own
        /// fields, and the caller's render shows the combined result.
        /// </summary>
        private async Task LoadProperties()
        {
            var managedPropertiesTask = GetManagedProperties();
            var unclaimedPropertiesTask = CheckForUnclaimedProperties();
            var suggestedPropertiesTask = CheckForSuggestedProperties();
            await Task.WhenAll(managedPropertiesTask, unclaimedPropertiesTask, suggestedPropertiesTask);
        }

        /// <summary>
        /// The second call runs only when the count is positive, avoiding a name lookup when no
        /// banner will show.
        /// </summary>
        private async Task CheckForSuggestedProperties()
        {
            _suggestedPropertyCount = await SuggestedPropertyService.GetSuggestedPropertiesCount();

            if (_suggestedPropertyCount > 0)
            {
                _firstMonitoringCompany = await SuggestedPropertyService.GetFirstSuggestedPropertyMonitoringCompanyNameForUser();
            }
        }

        /// <summary>
        /// Splits the managed properties by owner: those whose OwningCompanyId equals the active
        /// company go to the company section with groups, the rest to the "other" section.
        /// </summary>
        private async Task GetManagedProperties()
        {
            var managedProperties = await PropertyService.GetManagedProperties();
            _hasProperties = managedProperties.Any();

            // A property with a null owner never equals a non-null active id, so it lands in the
            // other section.
            var companyProperties = managedProperties.Where(p => p.OwningCompanyId == _activeCompanyId).ToList();

            var otherProperties = managedProperties.Except(companyProperties);

            // Resets the list before adding sections, so repeated loads never duplicate sections.
            _propertyList = [];

            if (companyProperties.Any())
            {
                // Groups are built only from company-owned properties; groups with no matching
                // property are dropped by LoadGroups.
                var groups = await LoadGroups(_activeCompanyId, companyProperties);
                // Keeps company properties whose GroupId matches none of the returned groups,
                // including those with a null GroupId; e.g. GroupIds 5, 5 and null with group 5
                // returned leaves only the null one here, while the two sit under group 5.
                var groupedProperties = companyProperties.Where(p => !groups.Select(g => (long?)g.Id).Contains(p.GroupId)).ToList();

                _propertyList.Add(new PropertyListSection
                {
                    SectionTitle = Resource.CompanyProperties,
                    Properties = groupedProperties,
                    Groups = groups,
                });
            }

            if (otherProperties.Any())
            {
                // Recomputes the same set difference as otherProperties and materializes it as a
                // list for the section.
                _propertyList.Add(new PropertyListSection
                {
                    SectionTitle = Resource.OtherProperties,
                    Properties = managedProperties.Except(companyProperties).ToList(),
                });
            }
        }

        private async Task CheckForUnclaimedProperties()
        {
            // Only the count is kept; it drives the claim banner, whose click opens the claim
            // page.
            var unclaimedProperties = await ClaimablePropertyService.GetUnclaimedPropertiesForUser();
            _unclaimedPropertyCount = unclaimedProperties.Count;
        }

        /// <summary>
        /// Puts the current filter into the URL so it survives reloads and can be shared; the query
        /// value then flows back into Filter.
        /// </summary>
        private void UpdateFilterQuery()
        {
            NavigationManager.NavigateTo(PageUrls.ManagedProperties(Filter));
        }

        /// <summary>
        /// Returns an empty list when there is no company id or the service returns null, so
        /// callers can always enumerate the result.
        /// </summary>
        private async Task<List<PropertyGroupCardDto>> LoadGroups(long? activeCompanyId, IEnumerable<PropertyCardDto> companyProperties)
        {
            if (activeCompanyId.HasValue)
            {
                // Buckets properties by GroupId so each group DTO can find its own members by key.
                var groupedProperties = companyProperties.GroupBy(p => p.GroupId);
                var groups = await CompanyService.GetPropertyGroups(activeCompanyId.Value);
                if (groups is not null)
                {
                    // Each group gets the bucket whose key equals its GroupId, or null via
                    // FirstOrDefault when none matches; groups whose card model has no properties
                    // are then removed.
                    return groups
                        .Select(dto => dto.ToCardModel(groupedProperties
                            .FirstOrDefault(g => g.Key == dto.GroupId)))
                        .Where(g => g.Properties.Any()).ToList();
                }
            }

            return [];
        }

        /// <summary>
        /// Used by both the header button and the no-properties empty state.
        /// </summary>
        private void AddProperty()
        {
            NavigationManager.NavigateTo("properties/add");
        }

        /// <summary>
        /// Hides the dialog first, then opens the new group's page when a company is active.
        /// </summary>
        private void GroupAdded(long groupId)
        {
            _isAddGroupDialogVisible = false;
            if (_activeCompanyId.HasValue)
            {
                NavigationManager.NavigateTo(PageUrls.PropertyGroup(_activeCompanyId.Value, groupId));
            }
        }

        /// <summary>
        /// Fetches the user again because ResetFlow needs the user id, which the page does not
        /// store.
        /// </summary>
        private async Task ViewSuggestedProperties()
        {
            var user = await UserService.GetLoggedInUserAsync();
            // Resets the setup flow for this user and marks the banner as the entry point before
            // asking the flow service to navigate, so the next step is chosen from that fresh
            // state.
            AccountSetupFlowService.ResetFlow(user.UserId, null, null);
            AccountSetupFlowService.IsFromSuggestedPropertiesBanner = true;
            await AccountSetupFlowService.NavigateToNextUrl();
        }
    }
}
