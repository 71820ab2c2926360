/*
 * Turns callback-driven Mapbox drawing interop into awaitable calls that each yield a
 * DrawingResult. DrawPolygon, DrawLine and EditFeature start a map mode, then await a
 * TaskCompletionSource that the map's event handlers, CompleteDrawing or CancelDrawing resolve. A
 * separate draw-mode-finished source keeps a newly created feature on the map until the map leaves
 * draw mode, after which the editable copy is removed. The flags behind IsDrawing allow one
 * operation at a time, and removal of the map faults every pending wait with
 * OperationCanceledException.
 */
using System;
using System.Threading.Tasks;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.InteropWrappers.Mapbox;

namespace Brirobex.WebBlazor.Components.Maps.Drawing;

/// <summary>
/// Class for draw and editing mapbox's features
/// </summary>
internal sealed class MapDrawing
{
    private readonly IMapboxInterop _map;

    /// <summary>
    /// Shared by both draw methods and FinishDrawFeature; resolved when the map switches to a
    /// select mode or drawing is stopped, and replaced at the start of each draw.
    /// </summary>
    private TaskCompletionSource _drawModeFinishedTask;
    
    private TaskCompletionSource<CreatingTaskResult> _polygonDrawingTask;
    private TaskCompletionSource<CreatingTaskResult> _lineDrawingTask;
    private TaskCompletionSource<EditingTaskResult> _editingTask;

    private bool _isDrawingPolygon;
    private bool _isDrawingLine;
    private bool _isEditing;

    /// <summary>
    /// Latest state of the feature under edit; EditableFeatureUpdated overwrites it, so EditFeature
    /// returns the edited geometry rather than the one passed in.
    /// </summary>
    private Feature? _editingFeature = null;

    public bool IsDrawing => _isDrawingLine || _isDrawingPolygon || _isEditing;
    
    public MapDrawing(IMapboxInterop map)
    {
        _map = map;
        
        map.FeatureCreated += OnEditableFeatureCreated;
        map.FeatureCreateCanceled += OnFeatureCreateCanceled;
        map.EditableFeatureUpdated += OnEditableFeatureUpdated;
        map.FeatureEditModeChanged += OnFeatureEditModeChanged;
        map.Removed += OnMapRemoved;
    }
    
    public async Task<DrawingResult> DrawPolygon()
    {
        // A second request while any operation runs returns Canceled at once and leaves the
        // running operation untouched.
        if (IsDrawing)
            return DrawingResult.Canceled();

        _isDrawingPolygon = true;
        _polygonDrawingTask = new TaskCompletionSource<CreatingTaskResult>();
        _drawModeFinishedTask = new TaskCompletionSource();

        await _map.StartDrawingPolygon();

        // Resolved by OnEditableFeatureCreated with the new polygon, by OnFeatureCreateCanceled
        // with no feature (reported as Deleted), or by CancelDrawing with IsCancelled set.
        var result = await _polygonDrawingTask.Task;

        if (result.IsCancelled)
        {
            _isDrawingPolygon = false;
            return DrawingResult.Canceled();
        }
        
        if (result.Feature is not null)
        {
            // The caller gets the feature in the result; only the map's editable copy is removed,
            // and only after the draw-mode-finished signal.
            await _drawModeFinishedTask.Task;
            await _map.RemoveEditableFeature(result.Feature.Id);
        }

        _isDrawingPolygon = false;

        return result.Feature is null ? DrawingResult.Deleted() : DrawingResult.Completed(result.Feature);
    }

    public async Task<DrawingResult> DrawLine()
    {
        if (IsDrawing)
            return DrawingResult.Canceled();

        _isDrawingLine = true;
        _lineDrawingTask = new TaskCompletionSource<CreatingTaskResult>();
        _drawModeFinishedTask = new TaskCompletionSource();

        // Same sequence as DrawPolygon, fed by LineString features instead of polygons.
        await _map.StartDrawingLine();

        var result = await _lineDrawingTask.Task;

        if (result.IsCancelled)
        {
            _isDrawingLine = false;
            return DrawingResult.Canceled();
        }
        
        if (result.Feature is not null)
        {
            await _drawModeFinishedTask.Task;
            await _map.RemoveEditableFeature(result.Feature.Id);
        }

        _isDrawingLine = false;

        return result.Feature is null ? DrawingResult.Deleted() : DrawingResult.Completed(result.Feature);
    }

    public async Task<DrawingResult> EditFeature(Feature feature)
    {
        if (IsDrawing || feature is null)
            return DrawingResult.Canceled();

        _isEditing = true;
        _editingFeature = feature;
        _editingTask = new TaskCompletionSource<EditingTaskResult>();

        await _map.AddEditableFeature(feature);
        await _map.EditFeature(feature.Id);
        // Completed by CompleteDrawing, a switch to SimpleSelect or FeatureCreateCanceled;
        // canceled only by CancelDrawing.
        var result = await _editingTask.Task;

        if (_editingFeature is not null)
        {
            await _map.RemoveEditableFeature(_editingFeature.Id);
        }

        _isEditing = false;
        // Cancellation takes precedence: a canceled edit reports Canceled even if the tracked
        // feature was updated or became null.
        return result.IsCancelled
            ? DrawingResult.Canceled()
            : _editingFeature is null
                ? DrawingResult.Deleted()
                : DrawingResult.Completed(_editingFeature);
    }

    public async Task CompleteDrawing()
    {
        if (!IsDrawing)
            return;

        await _map.StopDrawing();
        // Creation waits are not resolved here; they end through the map's FeatureCreated or
        // FeatureCreateCanceled events, while an edit ends as completed.
        _drawModeFinishedTask?.TrySetResult();
        
        _editingTask?.TrySetResult(new EditingTaskResult(IsCancelled: false));
    }
    
    public async Task CancelDrawing()
    {
        if (!IsDrawing)
            return;
        
        // Waits are resolved before StopDrawing, so a creation event raised afterwards finds its
        // task completed and goes through FinishDrawFeature instead of reaching a caller.
        _lineDrawingTask?.TrySetResult(new CreatingTaskResult(Feature: null, IsCancelled: true));
        _polygonDrawingTask?.TrySetResult(new CreatingTaskResult(Feature: null, IsCancelled: true));
        _editingTask?.TrySetResult(new EditingTaskResult(IsCancelled: true));
        
        await _map.StopDrawing();
        _drawModeFinishedTask?.TrySetResult();
    }

    private void OnEditableFeatureCreated(object sender, MapEditableFeatureChangedEventArgs e)
    {
        // Only Polygon and LineString geometries are handled; any other geometry is ignored.
        switch (e.Feature.Geometry)
        {
            case Polygon:
            {
                // No request for this shape, or one already resolved: the feature reaches no
                // caller and is only removed once draw mode ends.
                if (_polygonDrawingTask is null || _polygonDrawingTask.Task.IsCompleted)
                {
                    FinishDrawFeature(e.Feature).FireForgetSafely();
                    return;
                }

                _polygonDrawingTask.TrySetResult(new CreatingTaskResult(e.Feature, IsCancelled: false));
                break;
            }
            case LineString:
            {
                if (_lineDrawingTask is null || _lineDrawingTask.Task.IsCompleted)
                {
                    FinishDrawFeature(e.Feature).FireForgetSafely();
                    return;
                }

                _lineDrawingTask.TrySetResult(new CreatingTaskResult(e.Feature, IsCancelled: false));
                break;
            }
        }
    }

    private void OnFeatureCreateCanceled(object sender, EventArgs e)
    {
        // Not a cancellation: creating callers get a null feature and report Deleted, an edit ends
        // normally, and already resolved sources are unaffected.
        _polygonDrawingTask?.TrySetResult(new CreatingTaskResult(Feature: null, IsCancelled: false));
        _lineDrawingTask?.TrySetResult(new CreatingTaskResult(Feature: null, IsCancelled: false));
        _editingTask?.TrySetResult(new EditingTaskResult(IsCancelled: false));
    }

    private void OnEditableFeatureUpdated(object sender, MapEditableFeatureChangedEventArgs e)
    {
        _editingFeature = e.Feature;
    }

    private void OnFeatureEditModeChanged(object sender, MapFeatureEditModeChangedEventArgs e)
    {
        switch (e.Mode)
        {
            case FeatureEditMode.SimpleSelect:
            case FeatureEditMode.DirectSelect:
                // Either select mode means draw mode is over, releasing the waits that remove
                // created features.
                _drawModeFinishedTask?.TrySetResult();
                break;
        }

        // Only SimpleSelect ends an edit; DirectSelect keeps the edit session open.
        if (e.Mode == FeatureEditMode.SimpleSelect)
        {
            _editingTask?.TrySetResult(new EditingTaskResult(IsCancelled: false));
        }
    }

    private void OnMapRemoved(object sender, EventArgs e)
    {
        // Faulting rather than resolving makes every awaiting method throw
        // OperationCanceledException.
        _polygonDrawingTask?.TrySetException(new OperationCanceledException());
        _lineDrawingTask?.TrySetException(new OperationCanceledException());
        _editingTask?.TrySetException(new OperationCanceledException());
        _drawModeFinishedTask?.TrySetException(new OperationCanceledException());
    }
    
    private async Task FinishDrawFeature(Feature feature)
    {
        await _drawModeFinishedTask.Task;
        await _map.RemoveEditableFeature(feature.Id);
    }

    /// <summary>
    /// Feature is null when the map aborted creation; IsCancelled marks an explicit CancelDrawing.
    /// </summary>
    private record CreatingTaskResult(Feature? Feature, bool IsCancelled);

    private record EditingTaskResult(bool IsCancelled);
}
