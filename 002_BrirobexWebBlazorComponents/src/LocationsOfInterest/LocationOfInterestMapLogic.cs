/*
 * Manages the locations of interest for one property on a Mapbox map: it loads them, shows them,
 * selects one on a click, edits or draws shapes, recolours, saves and deletes. Saved locations are
 * shown on a shape layer and a label marker layer, and the location being worked on is shown on a
 * separate edit layer. SelectedLocationOfInterest and EditingLocationOfInterest together set the
 * mode: only the editing copy set means creating, and both set means editing an existing location.
 * Map drawing and editing calls stay pending until the user finishes. When one action must
 * interrupt another, it sets a TaskCompletionSource, asks the map to complete or cancel, and waits
 * for the pending method to signal it. StateHasChanged tells listeners that the flags changed
 * partway through an operation.
 */
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.HtmlRendering;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.InteropWrappers.Mapbox;
using Brirobex.WebBlazor.Components.Maps;
using Brirobex.WebBlazor.Components.Maps.Drawing;
using Brirobex.WebBlazor.Components.Maps.Layers;
using Brirobex.WebBlazor.Components.Models.Properties.LocationsOfInterest;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Utils;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;
using Portable.Dtos.FarmContent;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.LocationsOfInterest;

public sealed class LocationOfInterestMapLogic
{
    /// <summary>
    /// Both callback names go into the popup HTML built in SetSelectedInterest, together with the
    /// selected model.
    /// </summary>
    public const string EditLocationCallbackName = "editLocationOfInterest";
    public const string DeleteLocationCallbackName = "deleteLocationOfInterest";
	private readonly long _propertyId;
	private readonly ILocationsOfInterestService _locationsOfInterestService;
	private readonly ISnackbar _snackbar;

	/// <summary>
	/// Holds the saved locations. It starts in FocusedStyle and is dimmed through SetViewLayerFocus
	/// while something is selected or being created.
	/// </summary>
	private readonly ShapeMapLayer _shapeLayer;
	private readonly MarkerMapLayer _labelsLayer;
	/// <summary>
	/// Holds only the features of the editing copy. Its fill and line colours come from each
	/// feature's "color" property, which UpdateColor rewrites.
	/// </summary>
	private readonly ShapeMapLayer _editShapeLayer;

    /// <summary>
    /// Empty until Init loads it. The layers hold these models' own Feature objects, so the lookups
    /// with Contains in OnMapClicked and the label renderer depend on those same objects.
    /// </summary>
    private List<LocationOfInterestModel> _locationsOfInterest;

    /// <summary>
    /// The view-layer feature hit by the last click that reached the view layer, or null if the
    /// click missed every shape. OnEditInterestButtonClicked starts editing at this feature.
    /// </summary>
    private Feature? _clickedFeature;

    // Used for awaiting finishing async tasks that can setup cancellation
    private TaskCompletionSource? _drawingCancelledTask;
    /// <summary>
    /// Created just before map.CompleteDrawing. The pending DrawPolygon, DrawLine or EditFeature
    /// completes it when its map call returns, so the caller resumes only after that state is
    /// settled.
    /// </summary>
    private TaskCompletionSource? _drawingCompleteEarlyTask;
    
    /// <summary>
    /// Raised when drawing, editing or saving begins, so listeners see the flags while the map call
    /// is still pending.
    /// </summary>
    public event EventHandler? StateHasChanged;
    
    /// <summary>
    /// Builds a new list on each access, always in the order: shapes, labels, edit layer.
    /// </summary>
    public List<MapLayer> Layers => [_shapeLayer, _labelsLayer, _editShapeLayer];
    public bool IsDrawingPolygon { get; private set; }
    public bool IsDrawingLine { get; private set; }
    public bool IsEditingShape { get; private set; }
    public LocationOfInterestModel? SelectedLocationOfInterest { get; private set; }
    public LocationOfInterestModel? EditingLocationOfInterest { get; private set; }
    public bool Saving { get; private set; }
	
    /// <summary>
    /// While drawing, the continue button completes the drawing rather than saving, so its label
    /// changes with it.
    /// </summary>
    public string ContinueButtonText => IsDrawing ? Resource.Done : Resource.Save;
    
    private bool IsCreating => SelectedLocationOfInterest is null && EditingLocationOfInterest is not null;
    private bool IsEditing => SelectedLocationOfInterest is not null && EditingLocationOfInterest is not null;
    /// <summary>
    /// Creating always counts as a change. When editing, the untouched original is compared with
    /// the copy using the model's Equals.
    /// </summary>
    private bool HasChanges => IsCreating || (IsEditing && !SelectedLocationOfInterest!.Equals(EditingLocationOfInterest));
    private bool IsDrawing => IsEditingShape || IsDrawingPolygon || IsDrawingLine;

    public LocationOfInterestMapLogic(long propertyId, 
        ILocationsOfInterestService locationsOfInterestService,
        ISnackbar snackbar)
    {
        _propertyId = propertyId;
        _locationsOfInterestService = locationsOfInterestService;
        _snackbar = snackbar;
		// FocusedStyle is passed as the style configurator, so the view layer starts focused.
		_shapeLayer = new ShapeMapLayer("loi_shapes", FocusedStyle);
        _labelsLayer = new MarkerMapLayer("loi_labels")
        {
            Anchor = MarkerAnchor.Center,
        };
		// The layer is built with no configurator and its Style is set directly, with both colours
		// read from each feature's "color" property.
		_editShapeLayer = new ShapeMapLayer("loi_edit", null)
		{
			Style = new ShapeMapLayerStyle
			{
                FillColorExpression = MapboxExpressions.GetProperty("color"),
                LineColorExpression = MapboxExpressions.GetProperty("color"),
                Hoverable = true,
			}
		};
        _locationsOfInterest = [];
    }

    public async Task Init(HtmlRenderer htmlRenderer)
    {
        // Renders a LocationOfInterestAreaLabel to HTML for each label feature. The work runs on
        // the renderer's Dispatcher because HtmlRenderer needs its calls made there. If no loaded
        // model owns the feature, Name and Color are passed as null.
        _labelsLayer.HtmlFunc = async (f) => 
        {
            return await htmlRenderer.Dispatcher.InvokeAsync(async () =>
            {
                var model = _locationsOfInterest.FirstOrDefault(l => l.Location.LabelFeatures.Contains(f));
                ParameterView parameters = ParameterView.FromDictionary(new Dictionary<string, object?>
                {
                    [nameof(LocationOfInterestAreaLabel.Name)] = model?.Name,
                    [nameof(LocationOfInterestAreaLabel.Color)] = model?.Color,
                });
                HtmlRootComponent renderedMessage = await htmlRenderer.RenderComponentAsync<LocationOfInterestAreaLabel>(parameters);
                return renderedMessage.ToHtmlString();
            });
        };
        
        // Replaces the list, then adds every model's shape and label features to the view layers.
        _locationsOfInterest = await _locationsOfInterestService.GetLocationsOfInterest(_propertyId);
        _shapeLayer.AddFeatures(_locationsOfInterest.SelectMany(f => f.Location.Features).ToList());
        _labelsLayer.AddFeatures(_locationsOfInterest.SelectMany(f => f.Location.LabelFeatures).ToList());
	}

    public async Task OnMapClicked(MapClickedEventArgs e, IMapboxMap map)
    {
        // While an editing copy exists, a click can only start reshaping a feature on the edit
        // layer. Clicks anywhere else are ignored and do not change the selection.
        if (EditingLocationOfInterest is not null)
        {
            var feature = _editShapeLayer.Features.FirstOrDefault(f => e.FeatureIds.Contains(f.Id));
            if (feature is not null)
            {
                await EditFeature(map, feature);
            }
            return;
        }
        
        var viewFeature = _shapeLayer.Features.FirstOrDefault(f => e.FeatureIds.Contains(f.Id));
        // A missed click leaves viewFeature null, nothing contains null, and the click clears the
        // selection below.
        var locationOfInterest = _locationsOfInterest.FirstOrDefault(l => l.Location.Features.Contains(viewFeature));
        _clickedFeature = viewFeature;
        // A second click on a location that is already selected enters edit mode at the clicked
        // feature.
        if (SelectedLocationOfInterest is not null && locationOfInterest == SelectedLocationOfInterest)
        {
            await EditSelectedInterest(map, viewFeature!);
            return;
        }
        
        if (locationOfInterest is null)
        {
            ClearSelectedInterest();
        }
        else
        {
            await SetSelectedInterest(locationOfInterest, e.Position, map);
        }
    }

    public async Task DrawPolygon(IMapboxMap map)
    {
        // Only one polygon or line draw may run at a time. A repeated call returns at once.
        if (IsDrawingLine || IsDrawingPolygon) return;
        IsDrawingPolygon = true;
        // A shape edit still in progress is completed first, and the call waits until EditFeature
        // signals that it has handled the result.
        if (IsEditingShape)
        {
            _drawingCompleteEarlyTask = new();
            await map.CompleteDrawing();
            await _drawingCompleteEarlyTask.Task;
        }
        
        // With no editing copy this starts a new location: the selection and popups are cleared
        // and the view layer is dimmed.
        if (EditingLocationOfInterest is null)
        {
            await SetupForCreate(map);
        }
        SendStateHasChanged();
        var result = await map.DrawPolygon();
        
        if (result.IsDeleted || result.IsCanceled)
        {
            IsDrawingPolygon = false;
            // On cancel or delete, the view layer is refocused only if no copy was created. Both
            // waiters are released because either one may be waiting.
            if (EditingLocationOfInterest is null) SetViewLayerFocus(true);
            _drawingCancelledTask?.TrySetResult();
            _drawingCompleteEarlyTask?.TrySetResult();
            return;
        }

        IsDrawingPolygon = false;
        // The new geometry is added to the editing copy, which is created if needed, and opened
        // for reshaping at once.
        await UpdatingEditingWithNewShape(map, result.Feature!.Geometry);
        _drawingCompleteEarlyTask?.TrySetResult();
    }

    public async Task DrawLine(IMapboxMap map)
    {
        if (IsDrawingLine || IsDrawingPolygon) return;
        // Same sequence as DrawPolygon, with a line drawn instead.
        IsDrawingLine = true;
        if (IsEditingShape)
        {
            _drawingCompleteEarlyTask = new();
            await map.CompleteDrawing();
            await _drawingCompleteEarlyTask.Task;
        }
        if (EditingLocationOfInterest is null)
        {
            await SetupForCreate(map);
        }
        SendStateHasChanged();
        var result = await map.DrawLine();
        
        if (result.IsDeleted || result.IsCanceled)
        {
            IsDrawingLine = false;
            if (EditingLocationOfInterest is null) SetViewLayerFocus(true);
            _drawingCancelledTask?.TrySetResult();
            _drawingCompleteEarlyTask?.TrySetResult();
            return;
        }

        IsDrawingLine = false;
        await UpdatingEditingWithNewShape(map, result.Feature!.Geometry);
        _drawingCompleteEarlyTask?.TrySetResult();
    }

    public async Task OnEditInterestButtonClicked(string data, IMapboxMap map)
    {
        // The popup data must parse as an id that matches the current selection, otherwise the
        // press is ignored.
        if (long.TryParse(data, out long id) && SelectedLocationOfInterest?.Id == id)
        {
            await EditSelectedInterest(map, _clickedFeature!);
        }
    }

    public async Task OnDeleteInterestButtonClicked(string data, ConfirmationDialog confirmationDialog)
    {
        // Uses the same id check as the edit button, then asks for confirmation before deleting.
        if (long.TryParse(data, out long id) && SelectedLocationOfInterest?.Id == id)
        {
            await TryDeleteInterest(confirmationDialog);
        }
    }

    /// <summary>
    /// Needs an editing copy, because EditingLocationOfInterest is dereferenced without a check.
    /// </summary>
    public async Task UpdateColor(IMapboxMap map, string newColor)
    {
        // Changing to map to edit mode is expensive so only do it if we need to
        if (newColor == EditingLocationOfInterest!.Color)
        {
            return;
        }
        // A pending draw or edit is completed first, so any new shape is added to the copy before
        // the loop recolours it.
        if (IsDrawing)
        {
            _drawingCompleteEarlyTask = new();
            await map.CompleteDrawing();
            await _drawingCompleteEarlyTask.Task;
        }

        // The features leave the edit layer while the model colour, the location colour and each
        // feature's "color" property change. They are then added back with the new colour.
        RemoveFromEditLayer(EditingLocationOfInterest);
        EditingLocationOfInterest.Color = newColor;
        EditingLocationOfInterest.Location.Color = newColor;
        foreach (var feature in EditingLocationOfInterest.Location.Features)
        {
            feature.Properties["color"] = newColor;
        }
        AddToEditLayer(EditingLocationOfInterest);
    }
    
	public async Task OnContinueButtonClicked(IMapboxMap map, LocationOfInterestMapMenu locationOfInterestMapMenu)
    {
        if (IsDrawing)
        {
            // Completing the drawing lets the pending draw or edit method finish. Pressing again
            // then saves.
            await map.CompleteDrawing();
        }
        else
        {
            await TrySaveInterest(locationOfInterestMapMenu);
        }
    }

    public async Task OnCancelButtonClicked(IMapboxMap map, UnsavedChangesDialog unsavedChangesDialog)
    {
        // The prompt appears only when HasChanges is true, and any answer other than Yes leaves
        // everything as it was.
        if (HasChanges && await unsavedChangesDialog.Show() != ConfirmationDialog.DialogResult.Yes)
        {
            return;
        }
        if (IsDrawing)
        {
            // The map cancels the pending draw or edit, whose cancel branch completes this source
            // before cleanup goes on.
            _drawingCancelledTask = new();
            await map.CancelDrawing();
            await _drawingCancelledTask.Task;
        }
        // Remove editing layer and cancel editing
        if (EditingLocationOfInterest is not null) RemoveFromEditLayer(EditingLocationOfInterest);
        if (SelectedLocationOfInterest is not null)
        {
            // The editing copy shares these features, so a colour picked during the edit is put
            // back first.
            foreach (var feature in SelectedLocationOfInterest.Location.Features)
            {
                feature.Properties["color"] = SelectedLocationOfInterest.Color;
            }
            // EditSelectedInterest took the original off the view layer, so it is shown again here
            // with its original colours.
            AddToViewLayer(SelectedLocationOfInterest);
        }
        
        EditingLocationOfInterest = null;
        ClearSelectedInterest();
    }
    
    private async Task SetSelectedInterest(LocationOfInterestModel locationOfInterest, IPosition position, IMapboxMap map)
    {
        // A first selection dims the view layer but keeps hover, so another location can still be
        // clicked. Switching selection only clears the previous highlight.
        if (SelectedLocationOfInterest is null)
        {
            SetViewLayerFocus(false, true);
        }
        else
        {
            UnselectInterestInViewLayer(SelectedLocationOfInterest);
        }
            
        SelectedLocationOfInterest = locationOfInterest;
        SelectInterestInViewLayer(locationOfInterest);
        
        var html = LocationOfInterestMapPopup.Create(SelectedLocationOfInterest, EditLocationCallbackName,
            DeleteLocationCallbackName);
        
        // The popup opens at the clicked position.
        await map.AddPopup(position, html);
    }
    
    private void ClearSelectedInterest()
    {
        // Works with no selection too, because UnselectInterestInViewLayer accepts null.
        SetViewLayerFocus(true);
        UnselectInterestInViewLayer(SelectedLocationOfInterest);
        SelectedLocationOfInterest = null;
    }
    
    private async Task EditSelectedInterest(IMapboxMap map, Feature feature)
    {
        // The original is kept for HasChanges and for cancel, and the copy is the one that gets
        // changed.
        EditingLocationOfInterest = SelectedLocationOfInterest!.Copy(); 
        
        await map.RemoveAllPopups();
        UnselectInterestInViewLayer(SelectedLocationOfInterest!);
        // The original disappears from the view layer while the copy's features go onto the edit
        // layer. View hover is turned off so clicks go to the edit shapes.
        RemoveFromViewLayer(SelectedLocationOfInterest!);
        SetViewLayerHover(false);
        AddToEditLayer(EditingLocationOfInterest);
        
        // Editing starts on the clicked feature, which the copy shares according to the comment in
        // OnCancelButtonClicked.
        await EditFeature(map, feature);
        SendStateHasChanged();
    }

    private async Task TrySaveInterest(LocationOfInterestMapMenu menu)
    {
        if (!await ValidateEditingInterest(menu)) return;
        
        Saving = true;
        SendStateHasChanged();

        // A copy with an Id updates the existing record, and a copy without one creates a new
        // record.
        var response = EditingLocationOfInterest!.Id.HasValue 
            ? await _locationsOfInterestService.UpdateLocationOfInterest(_propertyId, EditingLocationOfInterest.Id.Value, EditingLocationOfInterest)
            : await _locationsOfInterestService.CreateLocationOfInterest(_propertyId, EditingLocationOfInterest);
        
        // On failure the editing state stays as it is, so the user can correct the location and
        // save again.
        if (!HandleCreateUpdateResponse(response, out var savedInterest) || savedInterest is null)
        {
            Saving = false;
            return;
        }

        // The old entry is removed by Id before the server's version is added, so the list holds
        // one entry per saved location.
        if (EditingLocationOfInterest.Id.HasValue)
        {
            RemoveInterest(EditingLocationOfInterest);
        }
        _locationsOfInterest.Add(savedInterest);
        
        _snackbar.Add(Resource.Saved, Severity.Success);
        
        RemoveFromEditLayer(EditingLocationOfInterest);
        // The server's returned model, not the edited copy, is what goes onto the view layer.
        AddToViewLayer(savedInterest);
        
        EditingLocationOfInterest = null;
        ClearSelectedInterest();
        
        Saving = false;
    }

    private async Task TryDeleteInterest(ConfirmationDialog confirmationDialog)
    {
        // Only a saved location, one with an Id, can be deleted.
        if (SelectedLocationOfInterest?.Id is null) return;
        
        var response = await confirmationDialog.Show(
            string.Format(Resource.DeleteLocationOfInterestHeading, SelectedLocationOfInterest.Name),
            string.Format(Resource.ConfirmDeleteSubHeading, SelectedLocationOfInterest.Name));
        
        if (response != ConfirmationDialog.DialogResult.Yes) return;
        
        // If the service reports failure, the list, the layers and the selection stay as they
        // were.
        if (!await _locationsOfInterestService.DeleteLocationOfInterest(_propertyId, SelectedLocationOfInterest.Id!.Value))
        {
            return;
        }
        
        RemoveInterest(SelectedLocationOfInterest);
        _snackbar.Add(Resource.Deleted, Severity.Success);
        RemoveFromViewLayer(SelectedLocationOfInterest);
        
        ClearSelectedInterest();
    }

    private async Task<bool> ValidateEditingInterest(LocationOfInterestMapMenu menu)
    {
        // Checks run in order and stop at the first failure. At least one feature is needed, the
        // name must be non-blank and at most 50 characters, the reference at most 50, the notes at
        // most 300, and a type must be chosen. For example, a 51-character name opens the form so
        // it can show its validation and returns false.
        if (EditingLocationOfInterest!.Location.Features.Count < 1)
        {
            _snackbar.Add("Must add a location", Severity.Error);
            return false;
        }
        
        var name = EditingLocationOfInterest.Name;
        if (string.IsNullOrWhiteSpace(name) || name.Length > 50)
        {
            await menu.OpenFormAndValidate();
            return false;
        }

        var reference = EditingLocationOfInterest.Reference;
        if (reference is not null && reference.Length > 50)
        {
            await menu.OpenFormAndValidate();
            return false;
        }

        var note = EditingLocationOfInterest.Notes;
        if (note is not null && note.Length > 300)
        {
            await menu.OpenFormAndValidate();
            return false;
        }

        if (!EditingLocationOfInterest.Type.HasValue)
        {
            await menu.OpenFormAndValidate();
            _snackbar.Add("Must select a type", Severity.Error);
            return false;
        }

        return true;
    }

    private bool HandleCreateUpdateResponse(Response<LocationOfInterestDto?> response, out LocationOfInterestModel? updatedLocationOfInterest)
    {
        updatedLocationOfInterest = null;
        // Any error code is reported as an invalid polygon, whatever the code is. Otherwise
        // Content is converted to a model.
        if (response.ErrorCodes.Count > 0)
        {
            _snackbar.Add(Resource.NotAValidPolygon, Severity.Error);
            return false;
        }

        updatedLocationOfInterest = response.Content!.ToModel();
        return true;
    }

    private void SendStateHasChanged() => StateHasChanged?.Invoke(this, EventArgs.Empty);
    
     private void RemoveInterest(LocationOfInterestModel locationOfInterest)
    {
        // Removes every entry whose Id equals the given model's Id.
        _locationsOfInterest.RemoveAll(i => i.Id == locationOfInterest.Id);
    }
    
    private void SetViewLayerFocus(bool focused, bool unfocusedCanHover = false)
    {
        if (focused)
        {
            _shapeLayer.UpdateStyle(FocusedStyle);
        }
        else
        {
            // The unfocused style sets both colours from UnfocusedIfNotSelectedExpression. Hover
            // is then enabled only when the caller asks for it.
            _shapeLayer.UpdateStyle(style =>
            {
                UnfocusedStyle(style);
                style.Hoverable = unfocusedCanHover;
            });
        }
    }
    
    private void SetViewLayerHover(bool hover)
    {
        _shapeLayer.UpdateStyle(style =>
        {
            style.Hoverable = hover;
        });
    }
    
    private static void FocusedStyle(ShapeMapLayerStyle style)
    {
        // A fixed fill colour with the line colour taken from each feature's "color" property, and
        // hover turned on.
        style.FillColor = "#000000";
        style.FillColorExpression = null;
        style.LineColorExpression = MapboxExpressions.GetProperty("color");
        style.Hoverable = true;
    }
    
    private static void UnfocusedStyle(ShapeMapLayerStyle style)
    {
        style.FillColorExpression = MapboxExpressions.UnfocusedIfNotSelectedExpression();
        style.LineColorExpression = MapboxExpressions.UnfocusedIfNotSelectedExpression();
        style.Hoverable = false;
    }
    
    private void SelectInterestInViewLayer(LocationOfInterestModel locationOfInterest)
    {
        foreach (var feature in locationOfInterest.Location.Features)
        {
            SetFeatureSelected(feature, true);
        }
    }
    
    private void UnselectInterestInViewLayer(LocationOfInterestModel? locationOfInterest)
    {
        foreach (var feature in locationOfInterest?.Location.Features ?? new List<Feature>())
        {
            SetFeatureSelected(feature, false);
        }
    }
    
    private void SetFeatureSelected(Feature feature, bool selected)
    {
        // Selection is written as a feature property through GeoJsonUtils, which the unfocused
        // colour expressions can read.
        _shapeLayer.SetFeatureProperty(feature, GeoJsonUtils.StateProperties.Selected(selected));
    }

    
    private void AddToViewLayer(LocationOfInterestModel locationOfInterest)
    {
        _shapeLayer.AddFeatures(locationOfInterest.Location.Features);
        _labelsLayer.AddFeatures(locationOfInterest.Location.LabelFeatures);
    }
    
    private void RemoveFromViewLayer(LocationOfInterestModel locationOfInterest)
    {
        _shapeLayer.RemoveFeatures(locationOfInterest.Location.Features);
        _labelsLayer.RemoveFeatures(locationOfInterest.Location.LabelFeatures);
    }
    
    private void AddToEditLayer(LocationOfInterestModel locationOfInterest)
    {
        _editShapeLayer.AddFeatures(locationOfInterest.Location.Features);
    }
    
    private void RemoveFromEditLayer(LocationOfInterestModel locationOfInterest)
    {
        _editShapeLayer.RemoveFeatures(locationOfInterest.Location.Features);;
    }
    
    private async Task SetupForCreate(IMapboxMap map)
    {
        // Prepares for a new location: no selection, no popups, and the saved shapes dimmed.
        UnselectInterestInViewLayer(SelectedLocationOfInterest);
        SelectedLocationOfInterest = null;
        await map.RemoveAllPopups();
        SetViewLayerFocus(false);
    }

    private async Task UpdatingEditingWithNewShape(IMapboxMap map, IGeometryObject shape)
    {
        // Create new editing LOI if we don't have one
        EditingLocationOfInterest ??= new();

        // AddGeometry returns the feature it created with the copy's colour. Sizes are
        // recalculated because the geometry changed.
        var feature = EditingLocationOfInterest.Location.AddGeometry(shape, EditingLocationOfInterest.Color);
        EditingLocationOfInterest.RecalculateSizes();
        await EditFeature(map, feature);
    }

    private async Task EditFeature(IMapboxMap map, Feature feature)
    {
        // Does nothing while a polygon or line is being drawn or another shape edit is pending.
        if (IsDrawing)
        {
            return;
        }
        IsEditingShape = true;
        SendStateHasChanged();
        
        // The feature is taken off the edit layer while the map edits it.
        _editShapeLayer.RemoveFeature(feature);
        var result = await map.EditFeature(feature);

        if (result.IsCanceled)
        {
            IsEditingShape = false;
            _drawingCancelledTask?.TrySetResult();
            return;
        }
        if (result.IsDeleted)
        {
            // A shape deleted during editing is removed from the copy, and its sizes are
            // recalculated.
            EditingLocationOfInterest!.Location.RemoveFeature(feature);
            EditingLocationOfInterest.RecalculateSizes();
            IsEditingShape = false;
            _drawingCompleteEarlyTask?.TrySetResult();
            return;
        }

        // Maintain feature reference if we can. This is what map/FeatureState actually uses to track an object
        if (result.Feature == feature)
        {
            _editShapeLayer.AddFeature(feature);
            IsEditingShape = false;
            _drawingCompleteEarlyTask?.TrySetResult();
            return;
        }
        
        // Remove the old feature, add the new one, the id will be regenerated
        EditingLocationOfInterest!.Location.RemoveFeature(feature);
        var editedFeature = EditingLocationOfInterest.Location.AddGeometry(result.Feature!.Geometry, EditingLocationOfInterest.Color);
        EditingLocationOfInterest.RecalculateSizes();
        _editShapeLayer.AddFeature(editedFeature);
        IsEditingShape = false;
        _drawingCompleteEarlyTask?.TrySetResult();
    }
}
