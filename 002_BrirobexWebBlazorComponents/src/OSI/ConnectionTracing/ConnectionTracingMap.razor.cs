/*
 * Draws a connection-trace network on a Mapbox map inside a Blazor component. It shows grey
 * boundaries for every cached property, highlighted boundaries and step-coloured pins for the
 * properties in the trace, and forward, back and shortest-path lines between them, with clicks
 * opening popups. ReloadMap is the single entry point. It waits until both the map and the
 * property-location cache are ready, then runs UpdateMap. UpdateMap undraws the previous trace,
 * draws boundaries, caches per-property movements and minimum steps while placing pins, and
 * finally draws the movement lines. Several dictionaries filled during drawing hold the state that
 * the click handlers later read to build popups: line ids to movements, marker ids to properties,
 * and property ids to movements and step counts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.InteropWrappers.Mapbox;
using Brirobex.WebBlazor.Components.InteropWrappers.Mapbox.Layers;
using Brirobex.WebBlazor.Components.Maps;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Models.HtmlBuilders;
using Brirobex.WebBlazor.Components.Models.Maps;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Caches;
using Brirobex.WebBlazor.Components.Utils;
using Portable.Dtos.Monitor;
using Portable.Dtos.MonitoredProperties;
using Portable.Dtos.Properties;
using Serilog;

namespace Brirobex.WebBlazor.Components.OSI.ConnectionTracing
{
    public partial class ConnectionTracingMap
    {
        /// <summary>
        /// The arrow symbol layer shares the movement data source. It is removed on every undraw
        /// and re-added only when arrows are shown.
        /// </summary>
        private const string ArrowLayerId = "arrow-layer";
        private const string PathArrowId = "path-arrow";
        private const string ForwardArrowId = "forward-arrow";
        private const string BackArrowId = "back-arrow";

        /// <summary>
        /// Each arrow image is registered under the matching id above. Line features pick their
        /// image by id through their ImageId property.
        /// </summary>
        private const string PathArrowUrl = "./_content/Brirobex.WebBlazor.Components/images/osi/white_triangle.png";
        private const string ForwardArrowUrl = "./_content/Brirobex.WebBlazor.Components/images/osi/green_triangle.png";
        private const string BackArrowUrl = "./_content/Brirobex.WebBlazor.Components/images/osi/blue_triangle.png";

        /// <summary>
        /// Each prefix has three digits and is joined to an id as a string, so 100 and property 42
        /// give feature id "10042". The click handlers depend on this fixed three-character prefix
        /// to recover the feature type and the id.
        /// </summary>
        private const int PropertiesInTraceBoundaryFeatureIdPrefix = 100;
        private const int OtherPropertyBoundaryFeatureIdPrefix = 150;
        private const int MovementForwardFeatureIdPrefix = 200;
        private const int MovementBackFeatureIdPrefix = 300;
        private const int MovementPathFeatureIdPrefix = 400;

        [Inject] private IJSRuntime JsRuntime { get; set; } = null!;
        [Inject] private IMovementPropertyLocationCacheService MovementPropertyLocationCacheService { get; set; } = null!;
        [Inject] private IMonitoredPropertiesService MonitoredPropertiesService { get; set; } = null!;
        [Inject] private IPropertyService PropertyService { get; set; } = null!;

        /// <summary>
        /// Holds all forward, back and path lines in one outline layer, which is rebuilt on every
        /// reload.
        /// </summary>
        private readonly FeatureLayerId _movementsFeatureLayerId = new("movementsLayer");
        private readonly FeatureLayerId _interestBoundariesFeatureLayerId = new("interestBoundaryLayer");
        /// <summary>
        /// Holds the grey boundaries of the whole cached network. It is drawn once and is never
        /// removed by UnDrawPropertiesAndMovements.
        /// </summary>
        private readonly FeatureLayerId _otherBoundariesFeatureLayerId = new("otherBoundaryLayer");

        private GenericMap _mapRef = null!;
        private List<string> _movements = new();
        /// <summary>
        /// Maps a line feature id, such as "20057", to the movements of the matching type on that
        /// arc. A click on the line reads this map to build its popup.
        /// </summary>
        private Dictionary<string, List<MovementTracingStepModel>> _movementsForLine = new();

        /// <summary>
        /// Maps each pin's marker id to the property it shows. It is used to remove markers on
        /// undraw and to resolve clicks on pins and highlighted boundaries.
        /// </summary>
        private Dictionary<string, MovementPropertyIdDto> _propertiesInTrace = new();
        /// <summary>
        /// Buckets line features by signed step count: forward lines under negative keys, back and
        /// path lines under positive keys. UnDrawPropertiesAndMovements recreates keys -5 to 5, so
        /// every step used as a key must fall in that range.
        /// </summary>
        private Dictionary<int, List<Feature>> _outlineFeatures = new();
        /// <summary>
        /// Maps a Brirobex id to the movements credited to that property. It feeds the minimum-step
        /// cache and the connection count in property popups.
        /// </summary>
        private Dictionary<long, List<MovementTracingStepModel>> _movementsForPropertyId = new();
        private Dictionary<long, int> _minStepsForPropertyId = new();
        private Dictionary<string, int> _minStepsForPropertyIndustryId = new();
        private SetMaxHeightWrapper? _setMaxHeightWrapper;
        private ConnectionTracingPopupHtmlBuilder? _popupBuilder;
        private List<OsiPropertyOrSuggestedPropertyDto> _contactDtos = new();
        /// <summary>
        /// When true, the next DrawProperties fits the map to the drawn pins. ReloadMap sets it
        /// from its argument on each call.
        /// </summary>
        private bool _shouldRecenter = true;

        private ConnectionTraceModel _traceModel = new();

        [Parameter]
        public ConnectionTraceModel TraceModel
        {
            get => _traceModel;
            set
            {
                // Only assigning a different instance triggers a redraw. Changes made inside the
                // same model object do not.
                if (ReferenceEquals(_traceModel, value))
                {
                    return;
                }

                _traceModel = value;
                // The reload is started without being awaited. It runs on the component's
                // dispatcher, and ReloadMap itself returns early until the map has loaded.
                InvokeAsync(async () => await ReloadMap(true));
            }
        }

        [Parameter]
        public long CompanyId { get; set; }

        [Parameter]
        public string? IndustryIdName { get; set; }

        private bool _wholeNetworkPropertiesDrawn;

        private bool _propertyLocationsLoading = true;

        [Parameter]
        public bool PropertyLocationsLoading
        {
            get => _propertyLocationsLoading;
            set
            {
                // Starts as true, so the map cannot draw before the location cache has been
                // filled. Only the change to false starts a reload.
                if (_propertyLocationsLoading == value)
                {
                    return;
                }

                _propertyLocationsLoading = value;
                if (!_propertyLocationsLoading)
                {
                    InvokeAsync(async () => await ReloadMap(true));
                }
            }
        }

        [Parameter]
        public bool IsContainerLoading { get; set; } = false;

        [Parameter]
        public EventCallback<MovementPropertyIdDto> OnPropertySelected { get; set; }

        [Parameter]
        public GetMovementFormTemplateDto? MovementFormTemplateDto { get; set; }
        
        private bool _mapLoaded;
        private bool _dataLoading;

        private const string InterestPropertyBoundaryColour = "#FEDF89";
        private const string OtherPropertyBoundaryColour = "#B1B1B1";
        private const string ForwardArrowColour = "#BFF90D";
        private const string BackArrowColour = "#2DF2F1";
        private const string PathColour = "#EFEFEF";

        private const int PropertyBoundaryWidth = 2;
        private const double PropertyBoundaryOutlineOpacity = 0.8;
        private const double PropertyBoundaryFillOpacity = 0.2;
        private const double HoverOpacityChange = 0.2;

        /// <summary>
        /// Line opacity ranges from this minimum up to minimum plus multiplier, so from 0.4 to 1.0,
        /// scaled by how many movements share an arc.
        /// </summary>
        private const double MinimumConnectionOpacity = 0.4;
        private const double ConnectionOpacityVarianceMultiplier = 0.6;

        protected override async Task OnInitializedAsync()
        {
            // Registers AddToPropertyOfInterest as the handler JavaScript calls under the name
            // "addProperty".
            var jsCallBackWrapper = new JsCallbackWrapper(JsRuntime);
            await jsCallBackWrapper.Init();
            await jsCallBackWrapper.SetupCallBack(AddToPropertyOfInterest, "addProperty");

            // The wrapper is created here because OnMapClickedWithFeaturesTask dereferences it
            // without a null check.
            _setMaxHeightWrapper = new SetMaxHeightWrapper(JsRuntime);
            await _setMaxHeightWrapper.Init();
            
            await base.OnInitializedAsync();
        }
        
        /// <summary>
        /// JavaScript passes a JSON-serialised MovementPropertyIdDto. The parent's
        /// OnPropertySelected callback is started but not awaited, so the returned task completes
        /// immediately.
        /// </summary>
        private Task AddToPropertyOfInterest(string data)
        {
            var property = JsonConvert.DeserializeObject<MovementPropertyIdDto>(data)!;
            OnPropertySelected.InvokeAsync(property);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Any ReloadMap call made before this point returned early, so the first draw happens here
        /// once the map reports that it is ready.
        /// </summary>
        private async Task MapLoaded()
        {
            _mapLoaded = true;
            if (TraceModel != null)
            {
                await ReloadMap(true);
            }
        }

        public async Task ReloadMap(bool shouldRecenter)
        {
            // Drawing needs both the map and the cached property locations. A call made before
            // either is ready does nothing, and the later MapLoaded or PropertyLocationsLoading
            // change performs the reload.
            if (!_mapLoaded || _propertyLocationsLoading)
            {
                return;
            }

            try
            {
                _shouldRecenter = shouldRecenter;

                // Sets the loading flag and re-renders before the slow work starts. The finally
                // block clears the flag even if drawing throws.
                _dataLoading = true;
                await InvokeAsync(StateHasChanged);

                var sw = Stopwatch.StartNew();

                _popupBuilder ??= new ConnectionTracingPopupHtmlBuilder(PropertyService);

                Task<List<OsiPropertyOrSuggestedPropertyDto>>? contactsTask = null;
                // Contacts are fetched only while the list is empty, so a non-empty result is kept
                // across reloads. The task is started before UpdateMap and awaited after it, so
                // the fetch overlaps the drawing.
                if (_contactDtos == null || !_contactDtos.Any())
                {
                    contactsTask = MonitoredPropertiesService.GetMonitoredOrSuggestedProperties(CompanyId, false);
                }

                Log.Information($"Time to get locations: {sw.Elapsed}");

                var movementCount = await UpdateMap();

                // finish get calls
                if (contactsTask != null)
                {
                    var result = await contactsTask;
                    // Only real properties are kept. ShowPropertyPopup matches contacts against
                    // them by Brirobex id.
                    _contactDtos = result.Where(p => p.IsRealProperty).ToList();
                    Log.Information($"!! Loaded {_contactDtos.Count} contacts");
                }

                sw.Stop();
                Log.Information($"Total time to get locations for and render {movementCount} movements: {sw.Elapsed}");
            }
            finally
            {
                _dataLoading = false;
                await InvokeAsync(StateHasChanged);
            }
        }

        private async Task<int> UpdateMap()
        {
            // The relevant movements are materialised once because the steps below enumerate them
            // several times.
            var relevantMovements = TraceModel.GetRelevantMovements().ToList();

            // Undrawing comes first because it resets the dictionaries that the drawing steps
            // fill. DrawProperties must run before DrawMovements so the step caches exist before
            // any popup can read them.
            await UnDrawPropertiesAndMovements();

            await DrawPropertyBoundaries(relevantMovements);

            await DrawProperties(relevantMovements, TraceModel.PropertiesOfInterest);

            await DrawMovements(relevantMovements, TraceModel.ShowArrows);

            return relevantMovements.Count;
        }

        private async Task DrawPropertyBoundaries(List<MovementTracingStepModel> relevantMovements)
        {
            var sw = Stopwatch.StartNew();

            var boundariesInNetwork = new FeatureCollection();

            // The grey layer of all cached properties is drawn only on the first reload. The
            // highlighted layer below is drawn over it each time.
            if (!_wholeNetworkPropertiesDrawn)
            {
                await DrawWholeNetworkProperties();
            }

            // Collects the Brirobex ids of both ends of every relevant movement plus the
            // properties of interest. Only cached locations whose id is in that set get a
            // highlighted boundary.
            var poiPropertyIds = TraceModel.PropertiesOfInterest.Select(p => p.BrirobexId);
            var propertyIdsInNetwork = relevantMovements
                .SelectMany(mp => new List<long?>
                    {mp.SourceProperty.BrirobexId, mp.DestinationProperty.BrirobexId});
            var propertyIdsInNetworkList = propertyIdsInNetwork.ToList();
            propertyIdsInNetworkList.AddRange(poiPropertyIds);
            var propertyIdsInNetworkHashSet = propertyIdsInNetworkList.ToHashSet();
            var propertiesInTrace = MovementPropertyLocationCacheService.PropertyLocationDtosList
                .Where(pl => pl.Id.BrirobexId.HasValue && propertyIdsInNetworkHashSet.Contains(pl.Id.BrirobexId.Value)).ToList();
            boundariesInNetwork.Features.AddRange(
                propertiesInTrace.Select(GetPropertyInNetworkBoundaryFeature));

            await _mapRef.AddFeatureLayer(boundariesInNetwork, _interestBoundariesFeatureLayerId,
                InterestPropertyBoundaryColour, PropertyBoundaryWidth,
                MapboxExpressions.IncreaseOpacityForHover(HoverOpacityChange, "fill-opacity"),
                MapboxExpressions.IncreaseOpacityForHover(HoverOpacityChange, "line-opacity"));

            // The hover effect is attached to both the fill and the outline layer, which raises
            // opacity by HoverOpacityChange through the expressions passed above.
            await _mapRef.Map.AddHoverEffect(_interestBoundariesFeatureLayerId.FillLayerId,
                _interestBoundariesFeatureLayerId.DataSourceId);
            await _mapRef.Map.AddHoverEffect(_interestBoundariesFeatureLayerId.OutlineLayerId,
                _interestBoundariesFeatureLayerId.DataSourceId);

            sw.Stop();
            Log.Information(
                $"Time to render {MovementPropertyLocationCacheService.PropertyLocationDtosList.Count} property boundaries: {sw.Elapsed}");
        }

        private async Task DrawWholeNetworkProperties()
        {
            var boundariesOutsideNetwork = new FeatureCollection();

            // Every cached location is turned into a feature. GetOtherPropertyBoundaryFeature
            // reads each entry's Brirobex id and the first geofence feature.
            boundariesOutsideNetwork.Features.AddRange(
                MovementPropertyLocationCacheService.PropertyLocationDtosList
                    .Select(GetOtherPropertyBoundaryFeature));

            await _mapRef.AddFeatureLayer(boundariesOutsideNetwork, _otherBoundariesFeatureLayerId,
                OtherPropertyBoundaryColour, PropertyBoundaryWidth,
                MapboxExpressions.IncreaseOpacityForHover(HoverOpacityChange, "fill-opacity"),
                MapboxExpressions.IncreaseOpacityForHover(HoverOpacityChange, "line-opacity"));

            await _mapRef.Map.AddHoverEffect(_otherBoundariesFeatureLayerId.FillLayerId,
                _otherBoundariesFeatureLayerId.DataSourceId);
            await _mapRef.Map.AddHoverEffect(_otherBoundariesFeatureLayerId.OutlineLayerId,
                _otherBoundariesFeatureLayerId.DataSourceId);

            _wholeNetworkPropertiesDrawn = true;
        }

        /// <summary>
        /// Uses only the geometry of the first geofence feature. The Brirobex id must have a value,
        /// which DrawPropertyBoundaries ensures by filtering on HasValue first.
        /// </summary>
        private static Feature GetPropertyInNetworkBoundaryFeature(MonitoredPropertyFullLocationDto p)
        {
            return new Feature(p.Location.GeoFence.Features.First().Geometry,
                new GeoJsonProperties(GeoJsonUtils.Properties.Id(PropertiesInTraceBoundaryFeatureId(p.Id.BrirobexId!.Value)), GeoJsonUtils.Properties.LineOpacity(PropertyBoundaryOutlineOpacity), GeoJsonUtils.Properties.FillOpacity(PropertyBoundaryFillOpacity)),
                PropertiesInTraceBoundaryFeatureId(p.Id.BrirobexId!.Value));
        }

        private static Feature GetOtherPropertyBoundaryFeature(MonitoredPropertyFullLocationDto p)
        {
            return new Feature(p.Location.GeoFence.Features.First().Geometry,
                new GeoJsonProperties(
                    GeoJsonUtils.Properties.Id(OtherPropertyBoundaryFeatureId(p.Id.BrirobexId!.Value)),
                    GeoJsonUtils.Properties.LineOpacity(PropertyBoundaryOutlineOpacity),
                    GeoJsonUtils.Properties.FillOpacity(PropertyBoundaryFillOpacity)
                ),
                OtherPropertyBoundaryFeatureId(p.Id.BrirobexId!.Value));
        }
        /// <summary>
        /// The int prefix plus a string gives string concatenation, not addition: prefix 100 and id
        /// 7 give "1007".
        /// </summary>
        private static string PropertiesInTraceBoundaryFeatureId(long propertyId) 
            => PropertiesInTraceBoundaryFeatureIdPrefix + propertyId.ToString();
        private static string OtherPropertyBoundaryFeatureId(long propertyId) 
            => OtherPropertyBoundaryFeatureIdPrefix + propertyId.ToString();
        /// <summary>
        /// The movement id helpers receive a MovementId even though the parameter is named
        /// propertyId. For example, forward movement 57 gives "20057".
        /// </summary>
        private static string MovementForwardFeatureId(long propertyId) 
            => MovementForwardFeatureIdPrefix + propertyId.ToString();
        private static string MovementBackFeatureId(long propertyId) 
            => MovementBackFeatureIdPrefix + propertyId.ToString();
        private static string MovementPathFeatureId(long propertyId) 
            => MovementPathFeatureIdPrefix + propertyId.ToString();

        private async Task UnDrawPropertiesAndMovements()
        {
            var sw = Stopwatch.StartNew();

            // Only pins are removed here. Markers are keyed by the same ids stored in
            // _propertiesInTrace.
            foreach (var (markerId, property) in _propertiesInTrace)
            {
                await _mapRef.Map.RemoveMarker(markerId);
            }

            await _mapRef.Map.RemoveLayer(ArrowLayerId);
            await _mapRef.RemoveFeatureLayers(_movementsFeatureLayerId);

            // Only the highlighted boundaries are removed. The grey whole-network layer stays,
            // because _wholeNetworkPropertiesDrawn prevents it being drawn again.
            await _mapRef.RemoveFeatureLayers(_interestBoundariesFeatureLayerId);

            _propertiesInTrace = new();
            _movementsForLine = new();
            // Fresh buckets for signed step counts -5 to 5. DrawMovementsForDirection indexes
            // these directly, so a step outside this range has no bucket.
            for (var steps = -5; steps <= 5; steps++)
            {
                _outlineFeatures[steps] = new();
            }

            sw.Stop();
            Log.Information($"Time to undraw properties and movements: {sw.Elapsed}");
        }

        private async Task DrawProperties(List<MovementTracingStepModel> relevantMovements,
            List<MovementPropertyIdDto> propertiesOfInterest)
        {
            var sw = Stopwatch.StartNew();

            var drawnPropertiesBounds = new DrawnPropertiesBounds();

            // The caches must be filled before any pin is created, because CreatePropertyPin reads
            // the minimum steps to choose a marker colour.
            CachePropertyMovementsAndMinSteps(relevantMovements, propertiesOfInterest);

            // Network properties found by Brirobex id are drawn first, then those found by
            // industry id. Properties of interest are skipped by both steps and drawn last with
            // the distinct "marker" style.
            drawnPropertiesBounds = await DrawBrirobexIdProperties(relevantMovements, propertiesOfInterest, drawnPropertiesBounds);

            drawnPropertiesBounds = await DrawIndustryIdProperties(relevantMovements, propertiesOfInterest, drawnPropertiesBounds);

            drawnPropertiesBounds = await DrawPropertiesOfInterest(relevantMovements, propertiesOfInterest, drawnPropertiesBounds);

            // Recentring happens once per reload that asked for it. Each subsequent reload sets
            // the flag again from its own argument.
            if (_shouldRecenter)
            {
                await RecenterMap(drawnPropertiesBounds);
                _shouldRecenter = false;
            }

            sw.Stop();
            Log.Information($"Time to render properties for {relevantMovements.Count} movements: {sw.Elapsed}");
        }

        /// <summary>
        /// The bounds of the whole cached network, computed lazily on the first recenter that has
        /// no drawn pins and reused afterwards.
        /// </summary>
        private DrawnPropertiesBounds? _wholeNetworkBounds;

        private async Task RecenterMap(DrawnPropertiesBounds drawnPropertiesBounds)
        {
            if (!drawnPropertiesBounds.AnyProperties)
            {
                if (_wholeNetworkBounds == null)
                {
                    _wholeNetworkBounds = new();
                    foreach (var locationDto in MovementPropertyLocationCacheService.PropertyLocationDtosList)
                    {
                        _wholeNetworkBounds.ExpandBoundsForLocation(
                            locationDto.Location.GeoFenceCentre.Latitude,
                            locationDto.Location.GeoFenceCentre.Longitude);
                    }
                }

                drawnPropertiesBounds = _wholeNetworkBounds;
            }

            // A network without located properties has no bounds to fit (their NaN can't be sent to the map).
            if (!drawnPropertiesBounds.AnyProperties) return;
            // The box is padded by 0.03 degrees on each side. A single pin at latitude 51.5 and
            // longitude -0.1 gives a box from (51.47, -0.13) to (51.53, -0.07).
            await _mapRef.SetMapCenterAndZoomToBounds(
                (
                    drawnPropertiesBounds.MinLat - 0.03,
                    drawnPropertiesBounds.MinLong - 0.03,
                    drawnPropertiesBounds.MaxLat + 0.03,
                    drawnPropertiesBounds.MaxLong + 0.03));
        }

        private void CachePropertyMovementsAndMinSteps(List<MovementTracingStepModel> relevantMovements,
            List<MovementPropertyIdDto> propertiesOfInterest)
        {
            // The movements cache must come first, because CachePropertyMinSteps derives the
            // minimum steps from it.
            CacheMovementsForProperty(relevantMovements);
            CachePropertyMinSteps(relevantMovements, propertiesOfInterest);
        }

        private void CacheMovementsForProperty(List<MovementTracingStepModel> relevantMovements)
        {
            // Each movement is credited to its far end. When BackStep (null counts as 6) is at
            // least ForwardStep (null counts as 6), the destination is used, otherwise the source.
            // A forward step of 2 with no back step gives 6 ≥ 2, so the destination. A back step
            // of 1 with no forward step gives 1 ≥ 6 false, so the source. Movements whose chosen
            // end has no Brirobex id are dropped.
            var groupedByBrirobex = relevantMovements.GroupBy(m =>
                (m.BackStep ?? 6) >= (m.ForwardStep ?? 6) ? m.DestinationProperty?.BrirobexId : m.SourceProperty?.BrirobexId)
                .Where(g => g.Key.HasValue).ToList();
            // Picks up the movements that the Brirobex grouping may miss: those of any type except
            // ForgetMeNot that lack a Brirobex id at one end. They are grouped by the industry id
            // of the same far end.
            var groupedByIndustryId =
                relevantMovements
                    .Where(m => m.MovementType != OsiConnectionType.ForgetMeNot && (!m.SourceProperty.BrirobexId.HasValue || !m.DestinationProperty.BrirobexId.HasValue))
                    .GroupBy(m =>
                        (m.BackStep ?? 6) >= (m.ForwardStep ?? 6)
                            ? m.DestinationProperty?.IndustryId
                            : m.SourceProperty?.IndustryId)
                    .Where(g => !string.IsNullOrWhiteSpace(g.Key));
            _movementsForPropertyId = groupedByBrirobex.ToDictionary(g => g.Key!.Value, g => g.ToList());
            
            foreach (var g in groupedByIndustryId)
            {
                // An industry-id group counts only if the location cache maps that industry id to
                // a property that has a Brirobex id. Its movements are then appended to that id's
                // list, or start a new list.
                if (!MovementPropertyLocationCacheService.PropertyLocationDtosByIndustryId.TryGetValue(g.Key!,
                        out var property))
                {
                    continue;
                }

                if (!property.Id.BrirobexId.HasValue)
                {
                    continue;
                }

                if (_movementsForPropertyId.TryGetValue(property.Id.BrirobexId.Value, out var brirobexMovementsForProperty))
                {
                    var combinedMovements = brirobexMovementsForProperty.ToList();
                    combinedMovements.AddRange(g);
                    _movementsForPropertyId[property.Id.BrirobexId.Value] = combinedMovements;
                }
                else
                {
                    _movementsForPropertyId[property.Id.BrirobexId.Value] = g.ToList();
                }
            }
        }

        private void CachePropertyMinSteps(List<MovementTracingStepModel> relevantMovements,
            List<MovementPropertyIdDto> propertiesOfInterest)
        {
            // A property's minimum step is the smallest MinStepForMovement among its credited
            // movements.
            _minStepsForPropertyId = _movementsForPropertyId
                .Select(kvp => (kvp.Key, kvp.Value.MinBy(MinStepForMovement)!))
                .ToDictionary(kvp => kvp.Key, kvp => MinStepForMovement(kvp.Item2));

            foreach (var poiDto in propertiesOfInterest)
            {
                if (!poiDto.BrirobexId.HasValue)
                {
                    continue;
                }

                // Properties of interest get every movement touching them at either end, matched
                // by Brirobex id or by a non-blank industry id. Their step count is forced to 0
                // because they are the trace's origin.
                _movementsForPropertyId[poiDto.BrirobexId.Value] = relevantMovements.Where(m =>
                    poiDto.BrirobexId == m.SourceProperty?.BrirobexId || poiDto.BrirobexId == m.DestinationProperty?.BrirobexId ||
                    !string.IsNullOrWhiteSpace(poiDto.IndustryId) &&
                    (m.SourceProperty?.IndustryId == poiDto.IndustryId || m.DestinationProperty?.IndustryId == poiDto.IndustryId)).ToList();

                _minStepsForPropertyId[poiDto.BrirobexId.Value] = 0;
            }
        }

        /// <summary>
        /// Chooses a back step only when it is strictly smaller than the forward step, where a
        /// missing forward step counts as 6. Otherwise the forward step is used, then the
        /// shortest-path step, then 0. Back 2 with forward 3 gives 2. Back 3 with forward 3 gives
        /// 3, taken from forward. No back or forward step with path 4 gives 4.
        /// </summary>
        private int MinStepForMovement(MovementTracingStepModel movementTracingStepModel)
        {
            if (movementTracingStepModel.BackStep.HasValue && movementTracingStepModel.BackStep < (movementTracingStepModel.ForwardStep ?? 6))
            {
                return movementTracingStepModel.BackStep.Value;
            }

            if (movementTracingStepModel.ForwardStep.HasValue)
            {
                return movementTracingStepModel.ForwardStep.Value;
            }

            return movementTracingStepModel.ShortestPathStep ?? 0;
        }

        private async Task<DrawnPropertiesBounds> DrawPropertiesOfInterest(List<MovementTracingStepModel> relevantMovements, List<MovementPropertyIdDto> propertiesOfInterest,
            DrawnPropertiesBounds drawnPropertiesBounds)
        {
            foreach (var propertyIdDto in propertiesOfInterest)
            {
                // Properties of interest without a cached location get no pin and do not widen the
                // bounds.
                var location = MovementPropertyLocationCacheService.Get(propertyIdDto);

                if (location?.Location == null)
                {
                    continue;
                }

                drawnPropertiesBounds.ExpandBoundsForLocation(
                    location.Location.GeoFenceCentre.Latitude,
                    location.Location.GeoFenceCentre.Longitude);

                await CreatePropertyPin(location, relevantMovements, true);
            }

            return drawnPropertiesBounds;
        }

        private async Task<DrawnPropertiesBounds> DrawIndustryIdProperties(List<MovementTracingStepModel> relevantMovements, List<MovementPropertyIdDto> propertiesOfInterest,
            DrawnPropertiesBounds drawnPropertiesBounds)
        {
            // Distinct removes repeats, so each industry id gets at most one pin per reload.
            var industryIdsInNetwork = relevantMovements
                .SelectMany(m => new List<string?> {m.SourceProperty?.IndustryId, m.DestinationProperty?.IndustryId})
                .Distinct();

            foreach (var industryId in industryIdsInNetwork)
            {
                // Skipped here because properties of interest are pinned later by
                // DrawPropertiesOfInterest.
                if (propertiesOfInterest.Any(poi => poi.IndustryId == industryId))
                {
                    continue;
                }

                var location = MovementPropertyLocationCacheService.Get(new MovementPropertyIdDto { IndustryId = industryId});
                if (location == null)
                {
                    continue;
                }

                drawnPropertiesBounds.ExpandBoundsForLocation(
                    location.Location.GeoFenceCentre.Latitude,
                    location.Location.GeoFenceCentre.Longitude);

                await CreatePropertyPin(location, relevantMovements);
            }
            return drawnPropertiesBounds;
        }

        private async Task<DrawnPropertiesBounds> DrawBrirobexIdProperties(List<MovementTracingStepModel> relevantMovements, List<MovementPropertyIdDto> propertiesOfInterest,
            DrawnPropertiesBounds drawnPropertiesBounds)
        {
            var brirobexIdsInNetwork = relevantMovements
                .SelectMany(m => new List<long?> {m.SourceProperty?.BrirobexId, m.DestinationProperty?.BrirobexId})
                .Distinct();

            foreach (var id in brirobexIdsInNetwork)
            {
                if (propertiesOfInterest.Any(poi => poi.BrirobexId == id))
                {
                    continue;
                }

                var location = MovementPropertyLocationCacheService.Get(new MovementPropertyIdDto { BrirobexId = id});
                if (location == null)
                {
                    continue;
                }

                drawnPropertiesBounds.ExpandBoundsForLocation(
                    location.Location.GeoFenceCentre.Latitude,
                    location.Location.GeoFenceCentre.Longitude);

                await CreatePropertyPin(location, relevantMovements);
            }

            return drawnPropertiesBounds;
        }

        private async Task DrawMovements(List<MovementTracingStepModel> relevantMovements, bool showArrows)
        {
            // With no movements the line layers stay removed. UnDrawPropertiesAndMovements has
            // already cleared them.
            if (relevantMovements.Count == 0)
            {
                return;
            }
            
            var sw = Stopwatch.StartNew();

            // Movements are grouped by the arc between the geofence centres of their two ends, so
            // all movements in the same direction between the same pair of places share a set of
            // lines.
            var movementsGroupedByProperties = new Dictionary<Arc, List<MovementTracingStepModel>>();
            foreach (var movement in relevantMovements)
            {
                GroupMovementByArcIfHasLocations(movement, movementsGroupedByProperties);
            }

            if (!movementsGroupedByProperties.Any())
            {
                return;
            }

            // The largest group size is the denominator that scales line opacity in
            // DrawMovementsForDirection.
            var biggestMovementGroupCount = movementsGroupedByProperties.MaxBy(mg => mg.Value.Count).Value.Count;
            var numberOfMovementGroups = movementsGroupedByProperties.Keys.Count;

            // Fewer points per curve are used as the number of arcs grows. For example, 1,200 arcs
            // get 5 points per curve.
            var numCurvePoints = GetPerformanceAppropriateNumberOfPointsPerCurve(numberOfMovementGroups);
            
            foreach (var (arc, movements) in movementsGroupedByProperties)
            {
                // A movement in the opposite direction between the same two places means a
                // straight line would overlap it. DrawMovementGroup then draws curves instead.
                var reverseExists = movementsGroupedByProperties.ContainsKey(arc.Reverse());
                var reverseHasPath = false;
                if (reverseExists)
                {
                    reverseHasPath = movementsGroupedByProperties[arc.Reverse()]
                        .Any(m => m.ShortestPathStep != null);
                }

                DrawMovementGroup(movements, arc, reverseExists, reverseHasPath, numCurvePoints, biggestMovementGroupCount);
            }

            // Features from all step buckets are flattened into one collection and sent to the map
            // as a single outline layer.
            var allFeatures = _outlineFeatures.SelectMany(of => of.Value).ToList();
            var lineLayout = MapboxExpressions.IncreaseOpacityForHover(HoverOpacityChange, "line-opacity");

            await _mapRef.AddOutlineFeatureLayer(new FeatureCollection(allFeatures), _movementsFeatureLayerId, lineLayout!);

            if (showArrows)
            {
                // The arrow layer reads the same data source as the lines. Each line chooses its
                // arrow through the ImageId set in DrawMovementsForDirection.
                await _mapRef.Map.AddArrowLineLayer(ArrowLayerId, _movementsFeatureLayerId.DataSourceId,
                    new List<MapboxSymbol>
                    {
                        new()
                        {
                            Name = BackArrowId,
                            Url = BackArrowUrl
                        },
                        new()
                        {
                            Name = ForwardArrowId, 
                            Url = ForwardArrowUrl
                        },
                        new()
                        {
                            Name = PathArrowId, 
                            Url = PathArrowUrl
                        }
                    });
            }

            await _mapRef.Map.AddHoverEffect(_movementsFeatureLayerId.OutlineLayerId,  _movementsFeatureLayerId.DataSourceId);

            sw.Stop();
            Log.Information($"Time to render {numberOfMovementGroups} movement groups: {sw.Elapsed}");
        }

        private int GetPerformanceAppropriateNumberOfPointsPerCurve(int numberOfMovementGroups)
        {
            // With 500 or fewer arcs each curve has 9 points. With 5,000 or fewer it has 5, and
            // beyond that 3.
            return numberOfMovementGroups switch
            {
                <= 500 => 9,
                <= 5000 => 5,
                _ => 3
            };
        }

        private void DrawMovementGroup(List<MovementTracingStepModel> movements, Arc arc, bool reverseExists, bool reverseHasPath, int numCurvePoints, 
            int biggestMovementGroupCount)
        {
            // Picks the movement with the smallest step of each kind, treating null as 6. Its step
            // chooses the bucket and its MovementId builds the feature id.
            var forwardMovement = movements.MinBy(m => m.ForwardStep ?? 6);
            var backMovement = movements.MinBy(m => m.BackStep ?? 6);
            var pathMovement = movements.MinBy(m => m.ShortestPathStep ?? 6);
            
            var hasForward = forwardMovement?.ForwardStep != null;
            var hasBack = backMovement?.BackStep != null;
            var hasPath = pathMovement?.ShortestPathStep != null;

            if (hasForward)
            {
                var forwardFeatureId = MovementForwardFeatureId(forwardMovement!.MovementId);
                // Forward lines go into the negative bucket for their step. A forward line is
                // straight only when nothing else shares the arc: no reverse arc, no back line and
                // no path line.
                DrawMovementsForDirection(-forwardMovement.ForwardStep!.Value, forwardFeatureId, arc, LineType.Forward, movements,
                    !reverseExists && !hasBack && !hasPath, numCurvePoints, biggestMovementGroupCount);
            }

            if (hasBack)
            {
                var backFeatureId = MovementBackFeatureId(backMovement!.MovementId);
                DrawMovementsForDirection(backMovement.BackStep!.Value, backFeatureId, arc, LineType.Back, movements, !reverseExists && !hasForward && !hasPath,
                    numCurvePoints, biggestMovementGroupCount);
            }

            if (hasPath)
            {
                var pathFeatureId = MovementPathFeatureId(pathMovement!.MovementId);
                // A path line is straight unless the reverse arc also carries a path, regardless
                // of any forward or back lines on the arc.
                DrawMovementsForDirection(pathMovement.ShortestPathStep!.Value, pathFeatureId, arc, LineType.Path, movements,
                    !reverseHasPath, numCurvePoints, biggestMovementGroupCount);
            }
        }

        private void DrawMovementsForDirection(int steps, string id, Arc arc, LineType lineType,
            List<MovementTracingStepModel> movements, bool doSimpleLine, int numCurvePoints, int biggestMovementGroupCount)
        {
            // A two-point line is straight. Otherwise Arc builds a curve for the given line type
            // with the requested number of points.
            var geometries = arc.GetFeatureCoordinatesForArcCurve(lineType, doSimpleLine ? 2 : numCurvePoints);

            string colour;
            string imageId;
            double opacity;
            switch (lineType)
            {
                case LineType.Forward:
                    // Only movements that have this line's kind of step are kept for the click
                    // popup.
                    _movementsForLine[id] = movements.Where(m => m.ForwardStep != null).ToList();
                    colour = ForwardArrowColour;
                    imageId = ForwardArrowId;
                    // The forward opacity is count × 0.6 ÷ largest group size + 0.4. A group of 5
                    // when the largest has 20 gives 0.55, and the largest group gives 1.0.
                    opacity = (movements.Count * ConnectionOpacityVarianceMultiplier / biggestMovementGroupCount) + MinimumConnectionOpacity;
                    break;
                case LineType.Back:
                    _movementsForLine[id] = movements.Where(m => m.BackStep != null).ToList();
                    colour = BackArrowColour;
                    imageId = BackArrowId;
                    opacity = (movements.Count * ConnectionOpacityVarianceMultiplier / biggestMovementGroupCount) + MinimumConnectionOpacity;
                    break;
                case LineType.Path:
                    _movementsForLine[id] = movements.Where(m => m.ShortestPathStep != null).ToList();
                    colour = PathColour;
                    imageId = PathArrowId;
                    // Path lines use a fixed opacity, whatever the group size.
                    opacity = PropertyBoundaryOutlineOpacity;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(lineType), lineType, null);
            }

            var feature = new Feature(new LineString(geometries), new GeoJsonProperties(
                GeoJsonUtils.Properties.Id(id),
                GeoJsonUtils.Properties.LineColor(colour),
                GeoJsonUtils.Properties.ImageId(imageId),
                GeoJsonUtils.Properties.LineOpacity(opacity),
                GeoJsonUtils.Properties.LineWidth(6)), id);

            // Assumes the bucket exists. Only keys -5 to 5 are created by
            // UnDrawPropertiesAndMovements.
            _outlineFeatures[steps].Add(feature);
        }

        private void GroupMovementByArcIfHasLocations(MovementTracingStepModel movement,
            Dictionary<Arc, List<MovementTracingStepModel>> movementsGroupedByProperties)
        {
            var source = MovementPropertyLocationCacheService.Get(movement.SourceProperty);
            var destination = MovementPropertyLocationCacheService.Get(movement.DestinationProperty);

            // A movement whose source or destination has no cached location cannot be placed, so
            // it is dropped from the lines.
            if (source?.Location == null || destination?.Location == null)
            {
                return;
            }

            AddToListInDictionary(movementsGroupedByProperties, movement,
                new Arc(source.Location.GeoFenceCentre, destination.Location.GeoFenceCentre));
        }

        private static void AddToListInDictionary(
            Dictionary<Arc, List<MovementTracingStepModel>> movementsByArcs, MovementTracingStepModel movement,
            Arc arc)
        {
            if (movementsByArcs.TryGetValue(arc, out var movements))
            {
                // An existing list is appended to. A missing entry, or an entry holding null, gets
                // a new single-item list.
                if (movements != null)
                {
                    movements.Add(movement);
                    return;
                }
            }

            movementsByArcs[arc] = new List<MovementTracingStepModel> {movement};
        }

        private async Task CreatePropertyPin(MonitoredPropertyFullLocationDto locationDto,
            List<MovementTracingStepModel> movements,
            bool isPropertyOfInterest = false)
        {
            var idDto = new MovementPropertyIdDto { IndustryId = locationDto.Id.IndustryId, BrirobexId = locationDto.Id.BrirobexId};
            // The marker id is keyed by Brirobex id when present, otherwise by industry id. For
            // example, "property42" or "propertyindustryAB1".
            var markerId = idDto.BrirobexId.HasValue ? $"property{idDto.BrirobexId}" : $"propertyindustry{idDto.IndustryId}";

            // Registering the marker here lets UnDrawPropertiesAndMovements remove it and lets
            // PropertyClicked resolve it.
            _propertiesInTrace[markerId] = idDto;

            var minSteps = GetMinSteps(movements, idDto, isPropertyOfInterest);

            var colour = "";
            if (isPropertyOfInterest)
            {
                colour = "marker";
            }
            else
            {
                // Steps 1 to 5 map to marker classes. Any other value, including 0 and the -1 that
                // GetMinSteps returns on failure, leaves the colour as an empty string.
                colour = minSteps switch
                {
                    1 => "marker-one-step",
                    2 => "marker-two-step",
                    3 => "marker-three-step",
                    4 => "marker-four-step",
                    5 => "marker-smallest",
                    _ => colour
                };
            }

            await _mapRef.Map.AddMarker(locationDto.Location.GeoFenceCentre.Latitude,
                locationDto.Location.GeoFenceCentre.Longitude, markerId, colour);
        }

        /// <summary>
        /// Reads only the cache built by CachePropertyMinSteps. Returns -1 with an error log when
        /// the property has no Brirobex id or no cached value.
        /// </summary>
        private int GetMinSteps(List<MovementTracingStepModel> movements, MovementPropertyIdDto idDto,
            bool isPropertyOfInterest)
        {
            if (!idDto.BrirobexId.HasValue)
            {
                Log.Error($"ConnectionTracingMap: Tried to get min steps for property {idDto} with no id");
                return -1;
            }

            if (_minStepsForPropertyId.TryGetValue(idDto.BrirobexId.Value, out var value))
            {
                return value;
            }

            Log.Error($"ConnectionTracingMap: Tried to get min steps for property {idDto} but steps was not precalculated");
            return -1;
        }

        private void OnMapClickedWithFeatures((double Lat, double Lng, List<string> FeatureIds) args)
        {
            // Feature ids are checked in order, and the first one recognised as a line, a
            // highlighted boundary or a grey boundary opens its popup. The loop then returns.
            foreach (var featureId in args.FeatureIds)
            {
                if (_movementsForLine.TryGetValue(featureId, out var movements) && movements != null)
                {
                    InvokeAsync(async () =>
                        await OnMapClickedWithFeaturesTask(args.Lat, args.Lng, featureId, movements, MovementFormTemplateDto));
                    return;
                }

                var matchingProperty = _propertiesInTrace.Values.FirstOrDefault(p =>
                        p.BrirobexId.HasValue && PropertiesInTraceBoundaryFeatureId(p.BrirobexId.Value) == featureId);
                if (matchingProperty != null)
                {
                    InvokeAsync(async () =>
                        await PropertyClickedTask(matchingProperty));
                    return;
                }

                // Drops the three-character prefix and parses the rest as a property id, so
                // "15042" gives 42. The id is then looked up in the full location cache.
                if (long.TryParse(featureId[OtherPropertyBoundaryFeatureIdPrefix.ToString().Length..], out var propertyId))
                {
                    if (MovementPropertyLocationCacheService.PropertyLocationDtos.TryGetValue(propertyId, out var matchingOtherProperty))
                    {
                        InvokeAsync(async () => await ShowPropertyPopup(matchingOtherProperty, false));
                        return;
                    }
                }
            }
        }

        private async Task OnMapClickedWithFeaturesTask(double lat, double lng,
            string featureId,
            List<MovementTracingStepModel> movements, GetMovementFormTemplateDto? movementFormTemplateDto)
        {
            // Open popups are closed before the await below. They are closed again after building
            // the HTML, so no popup opened meanwhile is left beside the new one.
            await _mapRef.Map.CloseAllPopups();

            // Reads the three-character prefix and maps it back to the line type: "30057" is read
            // as back.
            if (!int.TryParse(featureId.Substring(0, MovementBackFeatureIdPrefix.ToString().Length), out var intType))
            {
                return;
            }
            
            TracingConnectionType tracingConnectionType;
            switch (intType)
            {
                case MovementBackFeatureIdPrefix:
                    tracingConnectionType = TracingConnectionType.Back;
                    break;
                case MovementForwardFeatureIdPrefix:
                    tracingConnectionType = TracingConnectionType.Forward;
                    break;
                case MovementPathFeatureIdPrefix:
                    tracingConnectionType = TracingConnectionType.Path;
                    break;
                default:
                    return;
            }

            var html = await _popupBuilder!.GetMovementsGroupHtml(movements, MovementPropertyLocationCacheService, 
                _contactDtos, movementFormTemplateDto, tracingConnectionType);

            await _mapRef.Map.CloseAllPopups();
            await _mapRef.ShowPopup(lat, lng, html);

            // Passes the two names "address1" and "address2" to the wrapper, which runs after the
            // popup HTML is on the map.
            await _setMaxHeightWrapper!.SetMaxHeight("address1", "address2");
        }

        private void PropertyClicked(string propertyMarkerId)
        {
            if (_propertiesInTrace.TryGetValue(propertyMarkerId, out var propertyIdDto))
            {
                // A marker id mapped to null is ignored instead of raising a popup.
                if (propertyIdDto == null)
                {
                    return;
                }

                InvokeAsync(async () => await PropertyClickedTask(propertyIdDto));
            }
        }

        private async Task PropertyClickedTask(MovementPropertyIdDto propertyIdDto)
        {
            await _mapRef.Map.CloseAllPopups();

            var propertyLocation = MovementPropertyLocationCacheService.Get(propertyIdDto);
            if (propertyLocation?.Location == null)
            {
                return;
            }

            await ShowPropertyPopup(propertyLocation, true);
        }

        private async Task ShowPropertyPopup(MonitoredPropertyFullLocationDto propertyFullLocationDto, bool inNetwork)
        {
            // Only a real-property contact with the same Brirobex id is passed to the popup
            // builder. If none matches, the builder gets null.
            var contactDto = _contactDtos.FirstOrDefault(p => p.IsRealProperty && p.PropertyIdOrSuggestionId == propertyFullLocationDto.Id.BrirobexId);

            var connectionCount = 0;
            var minSteps = -1;
            
            // Connection count and steps are only shown for properties in the current network.
            // Out-of-network properties keep 0 connections and -1 steps, and the lookups below
            // read the caches filled by CachePropertyMovementsAndMinSteps.
            if (inNetwork && propertyFullLocationDto.Id.BrirobexId.HasValue)
            {
                connectionCount = GetConnectionCount(propertyFullLocationDto.Id, _movementsForPropertyId[propertyFullLocationDto.Id.BrirobexId.Value]);
                minSteps = _minStepsForPropertyId[propertyFullLocationDto.Id.BrirobexId.Value];
            }
            
            var html = await _popupBuilder!.GetPropertyHtml(propertyFullLocationDto.Id, IndustryIdName, contactDto, 
                connectionCount, minSteps, false);

            await _mapRef.Map.CloseAllPopups();
            await _mapRef.ShowPopup(propertyFullLocationDto.Location.GeoFenceCentre.Latitude,
                propertyFullLocationDto.Location.GeoFenceCentre.Longitude, html);
        }

        private int GetConnectionCount(MovementPropertyIdDto propertyIdDto, List<MovementTracingStepModel> movements)
        {
            if (propertyIdDto == null)
            {
                Log.Error("map GetConnectionCount property id null");
                return 0;
            }

            if (movements == null)
            {
                Log.Error("map GetConnectionCount movements null");
                return 0;
            }

            // For each movement, takes the end that is not this property. If the source matches by
            // Brirobex id or by non-blank industry id, the destination is used, otherwise the
            // source.
            var movementProperties = movements.Select(m =>
                ((m.SourceProperty.BrirobexId.HasValue && m.SourceProperty.BrirobexId == propertyIdDto.BrirobexId) || (!string.IsNullOrWhiteSpace(m.SourceProperty.IndustryId) && m.SourceProperty.IndustryId == propertyIdDto.IndustryId) ? m.DestinationProperty : m.SourceProperty));

            // Neighbours are de-duplicated by Brirobex id, or by industry id when they have none.
            // For property A, movements A→B, A→B and C→A give 2.
            var brirobexIds = new HashSet<long>();
            var industryIds = new HashSet<string>();

            foreach (var movementProperty in movementProperties)
            {
                var location = MovementPropertyLocationCacheService.Get(movementProperty);
                // Neighbours with no cached location are logged and not counted.
                if (location == null)
                {
                    Log.Error($"map GetConnectionCount movementProperty null for {movementProperty}");
                }
                else if (location.Id.BrirobexId.HasValue)
                {
                    brirobexIds.Add(location.Id.BrirobexId.Value);
                }
                else if (!string.IsNullOrWhiteSpace(location.Id.IndustryId))
                {
                    industryIds.Add(location.Id.IndustryId);
                }
            }

            return brirobexIds.Count + industryIds.Count;
        }

        /// <summary>
        /// Starts with the minimums at MaxValue and the maximums at MinValue, so the first
        /// expansion sets all four edges. AnyProperties tells an empty box from a real one.
        /// </summary>
        private class DrawnPropertiesBounds
        {
            public double MinLat { get; set; } = double.MaxValue;
            public double MaxLat { get; set; } = double.MinValue;

            public double MinLong { get; set; } = double.MaxValue;

            public double MaxLong { get; set; } = double.MinValue;
            
            public bool AnyProperties { get; set; }

            /// <summary>
            /// Adding (10, 20) and then (12, 18) gives latitudes 10 to 12 and longitudes 18 to 20.
            /// </summary>
            public void ExpandBoundsForLocation(double lat, double lng)
            {
                AnyProperties = true;

                if (lat > MaxLat)
                {
                    MaxLat = lat;
                }

                if (lng > MaxLong)
                {
                    MaxLong = lng;
                }

                if (lat < MinLat)
                {
                    MinLat = lat;
                }

                if (lng < MinLong)
                {
                    MinLong = lng;
                }
            }
        }
    }
}
