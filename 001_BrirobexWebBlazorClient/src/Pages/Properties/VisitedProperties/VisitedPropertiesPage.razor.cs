/*
 * Lists a company's visited properties in a searchable, sortable, multi-select table, with single
 * and bulk delete, contact editing and a link to manage a property. Initialization checks the
 * logged-in user's permission, loads the rows for the active company and pre-fills the search box
 * from the optional propertyId query value. The render tree is built by hand. BuildRenderTree
 * picks skeleton, table or empty state from _loading, _visitedProperties and _activeCompanyId, and
 * helper methods open their own regions so their sequence numbers can restart at 0. Row menus and
 * bulk buttons store the chosen ids and open the confirm dialog. DeleteProperties then performs
 * the deletion using those stored ids.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Models.Properties.VisitedProperties;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Tables;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Extensions;
using Portable.Dtos.User;
using Portable.Dtos.Users;
using BriroBex.Portable.Common.Extensions;
using ButtonSize = Brirobex.WebBlazor.Components.Enums.ButtonSize;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;
using Size = MudBlazor.Size;

namespace Brirobex.WebBlazor.Client.Pages.Properties.VisitedProperties;

[Route("/properties/visited")]
public class VisitedPropertiesPage : ComponentBase 
{
   [Inject]
   IUserService UserService { get; set; }

   [Inject]
   private ISnackbar Snackbar { get; set; }

   [Inject]
   private NavigationManager NavigationManager { get; set; }

   [Inject]
   private IVisitedPropertiesService VisitedPropertiesService { get; set; }

   /// <summary>
   /// Bound from the query string. When it equals a loaded row's PropertyId, LoadPageData copies
   /// that row's address into the search text, so the table opens filtered to it.
   /// </summary>
   [Parameter]
   [SupplyParameterFromQuery(Name = "propertyId")]
   public long? PropertyId { get; set; }

   /// <summary>
   /// Rows shown by the table. They are replaced on each load and pruned in place after a
   /// successful delete.
   /// </summary>
   List<VisitedPropertyModel> _visitedProperties = new();
   /// <summary>
   /// The table's current selection, as last reported through OnSelectedItemsChanged. Bulk buttons
   /// are disabled while it is empty.
   /// </summary>
   HashSet<VisitedPropertyModel> _selectedVisitedProperties = new();
   /// <summary>
   /// Ids waiting for the delete confirmation. They are set by DeleteProperty or DeletePropertyBulk
   /// and consumed and cleared by DeleteProperties.
   /// </summary>
   List<long> _selectedPropertyIdsForDeletion = new();

   /// <summary>
   /// Filter text shared by the header search field, Filter and the no-results messages. Null or
   /// whitespace means no filtering.
   /// </summary>
   private string _searchText;

   private bool DeletePropertyDialogVisible { get; set; }

   private const int PageSize = 10;

   private const string AddIconSvg = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M18 13h-5v5c0 .55-.45 1-1 1s-1-.45-1-1v-5H6c-.55 0-1-.45-1-1s.45-1 1-1h5V6c0-.55.45-1 1-1s1 .45 1 1v5h5c.55 0 1 .45 1 1s-.45 1-1 1z\"/>";

   private bool _loading;
   /// <summary>
   /// Null when the user has no active company. In that case BuildRenderTree never shows the table
   /// or the empty state, only the skeleton.
   /// </summary>
   private long? _activeCompanyId;
   /// <summary>
   /// Assigned by the reference capture in BuildRenderTree. It is therefore null until the first
   /// render completes, and EditContact relies on it being set.
   /// </summary>
   private EditVisitedPropertyContactDialog _editVisitedPropertyContactDialog;
   /// <summary>
   /// Company id passed to the service calls. It stays 0 when _activeCompanyId has no value.
   /// </summary>
   private long _companyId;

   protected override async Task OnInitializedAsync()
   {
      var userInfo = await UserService.GetLoggedInUserAsync();
      // Users without this right are redirected. The early return skips loading, so nothing is
      // fetched for them.
      if (!userInfo.CanSeeVisitedProperties)
      {
         NavigationManager.NavigateTo(PageUrls.ManagedProperties());
         return; 
      }

      _activeCompanyId = userInfo.ActiveCompanyId;
      if (_activeCompanyId.HasValue)
      {
         _companyId = _activeCompanyId.Value;
      }
      // Runs even when there is no active company, in which case the request is made with
      // _companyId 0.
      await LoadPageData();
   }

   private async Task LoadPageData()
   {
      // Set before the await so that any render during the fetch takes the skeleton branch.
      _loading = true;

      var visitedProperties = await VisitedPropertiesService.GetVisitedProperties(_companyId);

      _visitedProperties = visitedProperties.VisitedProperties
         .Select(VisitedPropertyModel.ToModel)
         .ToList();

      _loading = false;

      // PropertyId is nullable, so when no query value is given the comparison never matches.
      // _searchText then becomes null and the filter passes every row.
      var matchingProperty = _visitedProperties.FirstOrDefault(p => p.PropertyId == PropertyId);
      _searchText = matchingProperty?.PropertyAddress;
   }


   private void AddProperty()
   {
      NavigationManager.NavigateTo("/properties/visited/add");
   }

   private void DeletePropertyBulk()
   {
      // Copies the ids into a new list, so later selection changes do not alter what the pending
      // confirmation will delete.
      _selectedPropertyIdsForDeletion = _selectedVisitedProperties.Select(vp => vp.PropertyId).ToList();

      DeletePropertyDialogVisible = true;
   }

   private void DeleteProperty(List<long> propertyIds)
   {
      // Stores the caller's list itself. The row menu passes a fresh one-element list per click.
      _selectedPropertyIdsForDeletion = propertyIds;
      DeletePropertyDialogVisible = true;
   }

   /// <summary>
   /// Wired to the confirm dialog's action. Rows are removed locally only when the service reports
   /// success, so a failed delete leaves the table unchanged and shows no snackbar.
   /// </summary>
   private async Task<bool> DeleteProperties()
   {
      var result = await VisitedPropertiesService.DeleteVisitedProperties(_companyId, _selectedPropertyIdsForDeletion);

      if (result)
      {
         _visitedProperties.RemoveAll(p => _selectedPropertyIdsForDeletion.Contains(p.PropertyId));
         Snackbar.Add(Resource.VisitedPropertiesDeleted, Severity.Success);
      }

      // Cleanup runs whether or not the delete succeeded. The selection and pending ids are
      // emptied and the search text is reset to "", which Filter treats as no filter.
      _selectedVisitedProperties.Clear();
      _selectedPropertyIdsForDeletion.Clear();
      _searchText = "";

      return result;
   }

   private void EditContactBulk()
   {
      // Passes a copy of the selected set as a list, so the dialog receives the same shape as the
      // single-row menu action.
      EditContact(_selectedVisitedProperties.ToList());
   }

   private void EditContact(List<VisitedPropertyModel> properties)
   {
      _editVisitedPropertyContactDialog.StartEditing(properties);
   }

   private void ManageProperty(long propertyId)
   {
      NavigationManager.NavigateTo(
         PageUrls.Properties.Risks(propertyId));
   }

   private void GetSelectedVisitedProperties(HashSet<VisitedPropertyModel> selectedVisitedProperties)
   {
      _selectedVisitedProperties = selectedVisitedProperties;
   }

   /// <summary>
   /// A row passes when the search text is blank or matches any of the name, address, or either
   /// contact's full name, email or phone. Checks stop at the first match. For a null contact, ?.
   /// yields null and "== true" turns that into false, so a missing contact never matches. For
   /// example, the search "smith" keeps a row whose property contact's full name matches it, even
   /// if nothing else does.
   /// </summary>
   private bool Filter(VisitedPropertyModel visitedProperty)
   {
      if (string.IsNullOrWhiteSpace(_searchText)) return true;
      if (visitedProperty.PropertyName.MatchesFilter(_searchText)) return true;
      if (visitedProperty.PropertyAddress.MatchesFilter(_searchText)) return true;
      if (visitedProperty.CompanyContact?.GetFullName().MatchesFilter(_searchText) == true) return true;
      if (visitedProperty.CompanyContact?.Email.MatchesFilter(_searchText) == true) return true;
      if (visitedProperty.CompanyContact?.PhoneNumber.MatchesFilter(_searchText) == true) return true;
      if (visitedProperty.PropertyContact?.GetFullName().MatchesFilter(_searchText) == true) return true;
      if (visitedProperty.PropertyContact?.Email.MatchesFilter(_searchText) == true) return true;
      if (visitedProperty.PropertyContact?.PhoneNumber.MatchesFilter(_searchText) == true) return true;
      return false;
   }

   private void ClearSearch()
   {
      _searchText = null;
   }

   /// <summary>
   /// Sequence numbers are fixed literals, as the diffing algorithm requires. Each helper receives
   /// one number here and opens a region for its own content.
   /// </summary>
   protected override void BuildRenderTree(RenderTreeBuilder builder)
   {
      builder.OpenComponent<BrirobexPageTitle>(0);
      builder.AddComponentParameter(1, "Title", Resource.NavPropertiesVisited);
      builder.CloseComponent();

      builder.OpenComponent<ConfirmActionDialog>(2);
      builder.AddComponentParameter(3, "Heading", string.Format(Resource.DeleteDialogHeader, Resource.Property.ToLower()));
      builder.AddComponentParameter(4, "Subheading", Resource.ConfirmDeleteProperty);
      // DeleteProperties returns Task<bool> but is wrapped as Func<Task>, so the boolean result is
      // not used by the callback.
      builder.AddComponentParameter(5, "OnActionClicked", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(DeleteProperties)));
      builder.AddComponentParameter(6, "IsVisible", DeletePropertyDialogVisible);
      // IsVisible and IsVisibleChanged form a two-way binding. The dialog reports closing through
      // this callback, and the page stores it so the next render passes false.
      builder.AddComponentParameter(7, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, (bool visible) => { DeletePropertyDialogVisible = visible; }));
      builder.CloseComponent();

      builder.OpenComponent<EditVisitedPropertyContactDialog>(8);
      // The saved list is ignored, and only a re-render is requested. The table therefore shows
      // whatever values its row models hold after the dialog's save.
      builder.AddComponentParameter(9, "OnContactsSaved", EventCallback.Factory.Create<List<VisitedPropertyModel>>(this, () => InvokeAsync(StateHasChanged)));
      // Provides the instance that EditContact calls. This dialog is rendered before the table in
      // every render, so it exists by the time a row or bulk action can fire.
      builder.AddComponentReferenceCapture(10, dialog => _editVisitedPropertyContactDialog = (EditVisitedPropertyContactDialog)dialog);
      builder.CloseComponent();

      builder.OpenElement(11, "div");
      builder.AddAttribute(12, "class", "px-8 px-md-10 pt-5 pt-md-10 h100 d-flex flex-column");

      RenderHeader(builder, 13);

      // Branch order matters. Loading wins first. Rows with a company give the table. No rows with
      // a company give the empty state. The remaining case, no active company, falls back to the
      // skeleton under its own sequence number.
      if (_loading)
      {
         RenderSkeleton(builder, 14);
      }
      else if (_visitedProperties.Any() && _activeCompanyId.HasValue)
      {
         RenderBulkActions(builder, 15);
         RenderTable(builder, 16);
      }
      else if (!_visitedProperties.Any() && _activeCompanyId.HasValue)
      {
         RenderEmptyState(builder, 17);
      }
      else
      {
         RenderSkeleton(builder, 18);
      }

      builder.CloseElement();
   }

   private void RenderHeader(RenderTreeBuilder builder, int sequence)
   {
      builder.OpenRegion(sequence);
      builder.OpenElement(0, "div");
      builder.AddAttribute(1, "class", "d-flex flex-column flex-sm-row justify-space-between align-center gap-6");

      builder.OpenComponent<BrirobexText>(2);
      builder.AddComponentParameter(3, "Weight", FontWeight.Bold);
      builder.AddComponentParameter(4, "Size", FontSize.DisplayXs);
      builder.AddComponentParameter(5, "ChildContent", TextFragment(Resource.NavPropertiesVisited));
      builder.CloseComponent();

      builder.OpenElement(6, "div");
      builder.AddAttribute(7, "class", "header-items");

      // The search field appears only once rows exist. The add button is rendered in every state.
      if (!_loading && _visitedProperties.Any())
      {
         builder.OpenComponent<MudTextField<string>>(8);
         builder.AddComponentParameter(9, "Placeholder", Resource.Search);
         builder.AddComponentParameter(10, "DebounceInterval", (double)TextFieldConstants.RegularDebounceInterval);
         builder.AddComponentParameter(11, "AdornmentIcon", "icon-search-sm");
         builder.AddComponentParameter(12, "Adornment", Adornment.Start);
         // With Immediate set, the value updates as the user types, throttled by the debounce
         // interval instead of waiting for blur.
         builder.AddComponentParameter(13, "Immediate", true);
         builder.AddComponentParameter(14, "Variant", Variant.Outlined);
         builder.AddComponentParameter(15, "Margin", Margin.Dense);
         builder.AddComponentParameter(16, "IconSize", Size.Small);
         builder.AddComponentParameter(17, "Class", "header-search");
         builder.AddComponentParameter(18, "Value", _searchText);
         // Because the callback is created with this as receiver, the page re-renders after each
         // change and the table re-applies Filter.
         builder.AddComponentParameter(19, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { _searchText = value; }));
         builder.CloseComponent();
      }

      builder.OpenComponent<BrirobexButton>(20);
      builder.AddComponentParameter(21, "Type", ButtonType.Primary);
      builder.AddComponentParameter(22, "Size", ButtonSize.Medium);
      builder.AddComponentParameter(23, "StartIcon", "icon-plus");
      builder.AddComponentParameter(24, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddProperty));
      builder.AddComponentParameter(25, "ChildContent", TextFragment(Resource.AddProperty));
      builder.CloseComponent();

      builder.CloseElement();
      builder.CloseElement();
      builder.CloseRegion();
   }

   /// <summary>
   /// Each action is rendered twice. The "d-sm-none" copy is small and shown on narrow screens, and
   /// the "d-none d-sm-block" copy uses the default size on wider ones. The fixed min-height keeps
   /// the bar's height steady.
   /// </summary>
   private void RenderBulkActions(RenderTreeBuilder builder, int sequence)
   {
      builder.OpenRegion(sequence);
      builder.OpenElement(0, "div");
      builder.AddAttribute(1, "class", "d-flex my-5 gap-x-4");
      builder.AddAttribute(2, "style", "min-height: 44px");

      RenderBulkButton(builder, 3, "d-sm-none", ButtonType.SecondaryDestructive, "icon-trash-01", DeletePropertyBulk, ButtonSize.Small, Resource.Delete);
      RenderBulkButton(builder, 4, "d-none d-sm-block", ButtonType.SecondaryDestructive, "icon-trash-01", DeletePropertyBulk, null, Resource.Delete);
      RenderBulkButton(builder, 5, "d-sm-none", ButtonType.Secondary, "icon-edit-05", EditContactBulk, ButtonSize.Small, Resource.EditContact);
      RenderBulkButton(builder, 6, "d-none d-sm-block", ButtonType.Secondary, "icon-edit-05", EditContactBulk, null, Resource.EditContact);

      builder.CloseElement();
      builder.CloseRegion();
   }

   /// <summary>
   /// A null size leaves the Size parameter unset, so the button's own default applies.
   /// </summary>
   private void RenderBulkButton(RenderTreeBuilder builder, int sequence, string cssClass, ButtonType type, string icon, Action onClick, ButtonSize? size, string text)
   {
      builder.OpenRegion(sequence);
      builder.OpenComponent<BrirobexButton>(0);
      builder.AddComponentParameter(1, "Class", cssClass);
      // Evaluated at render time from the stored selection, so the buttons re-enable after the
      // next render following a selection change.
      builder.AddComponentParameter(2, "Disabled", !_selectedVisitedProperties.Any());
      builder.AddComponentParameter(3, "Type", type);
      builder.AddComponentParameter(4, "StartIcon", icon);
      builder.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
      if (size.HasValue)
      {
         builder.AddComponentParameter(6, "Size", size.Value);
      }
      builder.AddComponentParameter(7, "ChildContent", TextFragment(text));
      builder.CloseComponent();
      builder.CloseRegion();
   }

   private void RenderTable(RenderTreeBuilder builder, int sequence)
   {
      builder.OpenRegion(sequence);
      builder.OpenElement(0, "div");
      builder.AddAttribute(1, "class", "table-container");

      builder.OpenComponent<StandardTable<VisitedPropertyModel>>(2);
      builder.AddComponentParameter(3, "Items", _visitedProperties);
      builder.AddComponentParameter(4, "Loading", _loading);
      builder.AddComponentParameter(5, "PageSize", PageSize);
      builder.AddComponentParameter(6, "IsMultiSelectionEnabled", true);
      // Keeps _selectedVisitedProperties in step with the table's checkboxes.
      builder.AddComponentParameter(7, "OnSelectedItemsChanged", EventCallback.Factory.Create<HashSet<VisitedPropertyModel>>(this, GetSelectedVisitedProperties));
      builder.AddComponentParameter(8, "FilterFunc", new Func<VisitedPropertyModel, bool>(Filter));
      builder.AddComponentParameter(9, "FilterEmptyStateContent", new RenderFragment(RenderFilterEmptyState));
      builder.AddComponentParameter(10, "HeaderContent", new RenderFragment(RenderHeaderRow));
      // Builds a fragment per row that captures that row's model, which RenderRow and the row
      // menu's click handlers then use.
      builder.AddComponentParameter(11, "RowTemplate", new RenderFragment<VisitedPropertyModel>(property => row => RenderRow(row, property)));
      builder.CloseComponent();

      builder.CloseElement();
      builder.CloseRegion();
   }

   /// <summary>
   /// Passed to the table as the content for a filter with no matches. Both messages embed the
   /// current search text.
   /// </summary>
   private void RenderFilterEmptyState(RenderTreeBuilder builder)
   {
      builder.OpenComponent<TableEmptyState>(0);
      builder.AddComponentParameter(1, "Heading", string.Format(Resource.NoFound, Resource.VisitedProperties.ToTitleCase()));
      builder.AddComponentParameter(2, "Message", new RenderFragment(message =>
      {
         message.OpenElement(0, "div");
         message.AddAttribute(1, "class", "mb-1");

         message.OpenComponent<BrirobexText>(2);
         message.AddComponentParameter(3, "Size", FontSize.TextMd);
         message.AddComponentParameter(4, "Weight", FontWeight.Regular);
         message.AddComponentParameter(5, "ChildContent", TextFragment(string.Format(Resource.SearchNotMatchResults, _searchText, Resource.VisitedProperties.ToLower())));
         message.CloseComponent();

         message.OpenComponent<BrirobexText>(6);
         message.AddComponentParameter(7, "Size", FontSize.TextMd);
         message.AddComponentParameter(8, "Weight", FontWeight.Regular);
         message.AddComponentParameter(9, "ChildContent", TextFragment(string.Format(Resource.TryAgainOrAdd, _searchText)));
         message.CloseComponent();

         message.CloseElement();
      }));
      builder.AddComponentParameter(3, "Icon", new RenderFragment(icon =>
      {
         icon.OpenComponent<IconCircle>(0);
         icon.AddComponentParameter(1, "Icon", "icon-search-sm");
         icon.AddComponentParameter(2, "Size", 104);
         icon.CloseComponent();
      }));
      builder.AddComponentParameter(4, "Controls", new RenderFragment(controls =>
      {
         controls.OpenComponent<BrirobexButton>(0);
         controls.AddComponentParameter(1, "Type", ButtonType.Secondary);
         // ClearSearch sets the text to null, which re-renders the table unfiltered.
         controls.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearSearch));
         controls.AddComponentParameter(3, "Size", ButtonSize.Medium);
         controls.AddComponentParameter(4, "ChildContent", TextFragment(Resource.ClearSearch));
         controls.CloseComponent();

         controls.OpenComponent<BrirobexButton>(5);
         controls.AddComponentParameter(6, "Type", ButtonType.Primary);
         controls.AddComponentParameter(7, "StartIcon", AddIconSvg);
         controls.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddProperty));
         controls.AddComponentParameter(9, "Size", ButtonSize.Medium);
         controls.AddComponentParameter(10, "ChildContent", TextFragment(Resource.AddProperty));
         controls.CloseComponent();
      }));
      builder.CloseComponent();
   }

   /// <summary>
   /// The four sortable headers plus an untitled fifth for the action menu must stay in the same
   /// order as the five cells emitted by RenderRow. Only the property column has an initial sort,
   /// ascending by name.
   /// </summary>
   private static void RenderHeaderRow(RenderTreeBuilder builder)
   {
      RenderSortableHeader(builder, 0, vp => vp.PropertyName, Resource.Property, SortDirection.Ascending);
      RenderSortableHeader(builder, 1, vp => vp.IsPublicProperty, Resource.PropertyStatus);
      RenderSortableHeader(builder, 2, vp => vp.PropertyContact?.GetFullName(), Resource.PropertyContact);
      RenderSortableHeader(builder, 3, vp => vp.CompanyContact?.GetFullName(), Resource.CompanyContact);

      builder.OpenComponent<MudTh>(4);
      builder.CloseComponent();
   }

   /// <summary>
   /// Sort keys are returned as object, so bool and string columns share one signature. A null
   /// initialDirection leaves the parameter unset and the column starts unsorted.
   /// </summary>
   private static void RenderSortableHeader(RenderTreeBuilder builder, int sequence, Func<VisitedPropertyModel, object> sortBy, string title, SortDirection? initialDirection = null)
   {
      builder.OpenRegion(sequence);
      builder.OpenComponent<MudTh>(0);
      builder.AddComponentParameter(1, "ChildContent", new RenderFragment(cell =>
      {
         cell.OpenComponent<MudTableSortLabel<VisitedPropertyModel>>(0);
         cell.AddComponentParameter(1, "SortBy", sortBy);
         if (initialDirection.HasValue)
         {
            cell.AddComponentParameter(2, "InitialDirection", initialDirection.Value);
         }
         cell.AddComponentParameter(3, "ChildContent", TextFragment(title));
         cell.CloseComponent();
      }));
      builder.CloseComponent();
      builder.CloseRegion();
   }

   private void RenderRow(RenderTreeBuilder builder, VisitedPropertyModel property)
   {
      builder.OpenComponent<MudTd>(0);
      builder.AddComponentParameter(1, "ChildContent", new RenderFragment(cell =>
      {
         cell.OpenElement(0, "div");
         RenderRowText(cell, 1, Typo.body1, "font-semi-bold", property.PropertyName);
         RenderRowText(cell, 2, Typo.body2, "font-book", property.PropertyAddress);
         cell.CloseElement();
      }));
      builder.CloseComponent();

      builder.OpenComponent<MudTd>(2);
      builder.AddComponentParameter(3, "ChildContent", new RenderFragment(cell =>
      {
         // The two branches use different sequence numbers, so a status flip is diffed as a
         // replaced chip rather than an edited one.
         if (property.IsPublicProperty)
         {
            RenderStatusChip(cell, 0, Color.Primary, Resource.Claimed);
         }
         else
         {
            RenderStatusChip(cell, 1, Color.Error, Resource.Unclaimed);
         }
      }));
      builder.CloseComponent();

      builder.OpenComponent<MudTd>(4);
      builder.AddComponentParameter(5, "ChildContent", new RenderFragment(cell =>
      {
         cell.OpenElement(0, "div");
         // A missing property contact leaves the cell as an empty div. The company contact below
         // is always passed to RenderContact, which tolerates null.
         if (property.PropertyContact != null)
         {
            RenderContact(cell, 1, property.PropertyContact);
         }
         cell.CloseElement();
      }));
      builder.CloseComponent();

      builder.OpenComponent<MudTd>(6);
      builder.AddComponentParameter(7, "ChildContent", new RenderFragment(cell =>
      {
         cell.OpenElement(0, "div");
         RenderContact(cell, 1, property.CompanyContact);
         cell.CloseElement();
      }));
      builder.CloseComponent();

      builder.OpenComponent<MudTd>(8);
      builder.AddComponentParameter(9, "ChildContent", new RenderFragment(cell => RenderRowMenu(cell, property)));
      builder.CloseComponent();
   }

   private void RenderRowMenu(RenderTreeBuilder builder, VisitedPropertyModel property)
   {
      builder.OpenComponent<BrirobexMenu>(0);
      builder.AddComponentParameter(1, "ChildContent", new RenderFragment(menu =>
      {
         menu.OpenComponent<BrirobexMenuItem>(0);
         menu.AddComponentParameter(1, "Icon", "icon-edit-05");
         menu.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditContact(new List<VisitedPropertyModel> { property })));
         menu.AddComponentParameter(3, "ChildContent", MenuText(Resource.EditContact));
         menu.CloseComponent();

         menu.OpenComponent<MudTooltip>(4);
         // Public properties get an explanatory tooltip and a disabled Manage item. Other rows get
         // a null tooltip text and an enabled item.
         menu.AddComponentParameter(5, "Text", property.IsPublicProperty ? Resource.PublicPropertyCantBeManagedByVisitingCompany : null);
         menu.AddComponentParameter(6, "ChildContent", new RenderFragment(tooltip =>
         {
            tooltip.OpenComponent<BrirobexMenuItem>(0);
            tooltip.AddComponentParameter(1, "Icon", "icon-location-property");
            tooltip.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ManageProperty(property.PropertyId)));
            tooltip.AddComponentParameter(3, "Disabled", property.IsPublicProperty);
            tooltip.AddComponentParameter(4, "ChildContent", MenuText(Resource.ManageProperty));
            tooltip.CloseComponent();
         }));
         menu.CloseComponent();

         menu.OpenComponent<BrirobexMenuItem>(7);
         menu.AddComponentParameter(8, "Destructive", true);
         menu.AddComponentParameter(9, "Icon", "icon-trash-01");
         // A fresh one-element list is created per click, so clearing it after the delete affects
         // only this request.
         menu.AddComponentParameter(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteProperty(new List<long> { property.PropertyId })));
         menu.AddComponentParameter(11, "ChildContent", MenuText(Resource.Delete));
         menu.CloseComponent();
      }));
      builder.CloseComponent();
   }

   /// <summary>
   /// A null contact still emits all three text lines, each with null content, through the ?.
   /// operators.
   /// </summary>
   private static void RenderContact(RenderTreeBuilder builder, int sequence, ContactDto contact)
   {
      builder.OpenRegion(sequence);
      RenderRowText(builder, 0, Typo.body1, "font-semi-bold", contact?.GetFullName());
      RenderRowText(builder, 1, Typo.body2, "font-regular", contact?.PhoneNumber);
      RenderRowText(builder, 2, Typo.body2, "font-regular", contact?.Email);
      builder.CloseRegion();
   }

   private static void RenderStatusChip(RenderTreeBuilder builder, int sequence, Color color, string text)
   {
      builder.OpenRegion(sequence);
      builder.OpenComponent<MudChip<string>>(0);
      builder.AddComponentParameter(1, "Color", color);
      builder.AddComponentParameter(2, "Size", Size.Small);
      builder.AddComponentParameter(3, "Variant", Variant.Outlined);
      builder.AddComponentParameter(4, "Class", "property-chip");
      builder.AddComponentParameter(5, "ChildContent", new RenderFragment(chip => RenderRowText(chip, 0, Typo.caption, "font-regular", text)));
      builder.CloseComponent();
      builder.CloseRegion();
   }

   private static void RenderRowText(RenderTreeBuilder builder, int sequence, Typo typo, string cssClass, string text)
   {
      builder.OpenRegion(sequence);
      builder.OpenComponent<MudText>(0);
      builder.AddComponentParameter(1, "Typo", typo);
      builder.AddComponentParameter(2, "Class", cssClass);
      builder.AddComponentParameter(3, "ChildContent", TextFragment(text));
      builder.CloseComponent();
      builder.CloseRegion();
   }

   private void RenderEmptyState(RenderTreeBuilder builder, int sequence)
   {
      builder.OpenRegion(sequence);
      builder.OpenComponent<EmptyState>(0);
      // Uses the first element of the ImagePath tuple as the image source.
      builder.AddComponentParameter(1, "ImgSrc", ImagePath.NoPropertiesCircle.Item1);
      builder.AddComponentParameter(2, "Heading", Resource.NoPropertiesHeading);
      builder.AddComponentParameter(3, "Message", Resource.NoPropertiesMessage);
      builder.AddComponentParameter(4, "AddActionText", Resource.AddProperty);
      builder.AddComponentParameter(5, "OnAddClicked", EventCallback.Factory.Create(this, AddProperty));
      builder.CloseComponent();
      builder.CloseRegion();
   }

   /// <summary>
   /// Two text placeholders in a grid above a large rectangle stand in for the header and table
   /// while data is loading or no company is active.
   /// </summary>
   private static void RenderSkeleton(RenderTreeBuilder builder, int sequence)
   {
      builder.OpenRegion(sequence);
      builder.OpenComponent<MudGrid>(0);
      builder.AddComponentParameter(1, "Spacing", 3);
      builder.AddComponentParameter(2, "ChildContent", new RenderFragment(grid =>
      {
         RenderSkeletonItem(grid, 0);
         RenderSkeletonItem(grid, 1);
      }));
      builder.CloseComponent();

      builder.OpenComponent<MudSkeleton>(3);
      builder.AddComponentParameter(4, "SkeletonType", SkeletonType.Rectangle);
      builder.AddComponentParameter(5, "Height", "60%");
      builder.AddComponentParameter(6, "Width", "80%");
      builder.CloseComponent();
      builder.CloseRegion();
   }

   private static void RenderSkeletonItem(RenderTreeBuilder builder, int sequence)
   {
      builder.OpenRegion(sequence);
      builder.OpenComponent<MudItem>(0);
      builder.AddComponentParameter(1, "ChildContent", new RenderFragment(item =>
      {
         item.OpenComponent<MudSkeleton>(0);
         item.AddComponentParameter(1, "SkeletonType", SkeletonType.Text);
         item.AddComponentParameter(2, "Height", "40px");
         item.AddComponentParameter(3, "Width", "190px");
         item.CloseComponent();
      }));
      builder.CloseComponent();
      builder.CloseRegion();
   }

   /// <summary>
   /// Wraps the text in a MudText with default typography for menu items, unlike RenderRowText,
   /// which sets Typo and a class.
   /// </summary>
   private static RenderFragment MenuText(string text) => builder =>
   {
      builder.OpenComponent<MudText>(0);
      builder.AddComponentParameter(1, "ChildContent", TextFragment(text));
      builder.CloseComponent();
   };

   /// <summary>
   /// Fragment that writes the string as plain content. It is the building block for every
   /// ChildContent text above.
   /// </summary>
   private static RenderFragment TextFragment(string text) => builder => builder.AddContent(0, text);

}
