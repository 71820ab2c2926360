/*
 * Wraps a PropertyMap so the user can place, drag or remove a single incident marker, and reports
 * every change of position to the parent through IncidentLocationChanged. The markup is built by
 * hand with RenderTreeBuilder, and the side panel of buttons is left out when Readonly is set.
 * Pressing the add button removes the current marker and sets _isPlacingMarker, and the next map
 * tap turns that tap into the new marker. All map calls go through the _propertyMap reference,
 * which is captured during the first render. A viewport breakpoint subscription keeps
 * _isScreenSizeSmall current so the panel can shrink on narrow windows.
 */
using System;
using System.Threading.Tasks;
using GeoJSON.Net.Geometry;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Services;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Portable.Dtos.Properties;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Maps
{
    public class EditIncidentMap : ComponentBase, IDisposable
    {
        /// <summary>
        /// Pause in MapLoaded before flying on from the property, so the two map movements do not
        /// overlap.
        /// </summary>
        private const double WaitTimeAtPropertySeconds = 0.6;
        /// <summary>
        /// All marker calls use this one fixed id, so at most one incident marker is managed, and
        /// removing by this id before adding stops duplicates.
        /// </summary>
        private const string MarkerId = "incidentLocation";
        private const string MarkerClass = "marker";
        private const string RemoveIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";
        /// <summary>
        /// True from an add click until the next map tap. While it is true, taps create the marker
        /// and drags are ignored, and the map gets the is-placing-marker CSS class.
        /// </summary>
        private bool _isPlacingMarker;
        /// <summary>
        /// Set by the reference capture in BuildRenderTree, so it is null until the first render
        /// has run.
        /// </summary>
        private PropertyMap _propertyMap;
        private bool _isScreenSizeSmall;
        /// <summary>
        /// Created in OnInitializedAsync and used again in Dispose to end the same subscription.
        /// </summary>
        private Guid _breakpointSubscriptionId;

        [Parameter]
        public PropertyLocationDto PropertyLocationDto { get; set; }
        
        [Parameter]
        public Point IncidentLocation { get; set; }
        
        [Parameter]
        public EventCallback<Point> IncidentLocationChanged { get; set; }
        
        [Parameter]
        public EventCallback<bool> IsVisibleChanged { get; set; }
        
        [Parameter]
        public EventCallback CancelClicked { get; set; }
        
        [Parameter]
        public EventCallback SaveClicked { get; set; }
        
        [Parameter]
        public bool Readonly { get; set; }

        [Inject]
        private IBrowserViewportService BreakpointService { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "incidents-map-container");
            builder.OpenComponent<PropertyMap>(2);
            builder.AddComponentParameter(3, "PropertyLocationDto", PropertyLocationDto);
            builder.AddComponentParameter(4, "OnMapLoaded", EventCallback.Factory.Create(this, MapLoaded));
            builder.AddComponentParameter(5, "OnMapClicked", new Action<double, double>(MapTapped));
            builder.AddComponentParameter(6, "OnMarkerDragged", new Func<double, double, string, Task>(MarkerDragged));
            // Gives "map-wrap is-placing-marker" while placing, otherwise "map-wrap " with a
            // trailing space.
            builder.AddComponentParameter(7, "Class", "map-wrap " + (_isPlacingMarker ? "is-placing-marker" : ""));
            builder.AddAttribute(8, "LeftContent", (RenderFragment)BuildLeftContent);
            // Stores the rendered PropertyMap so later handlers can call into its Map.
            builder.AddComponentReferenceCapture(9, component => _propertyMap = (PropertyMap)component);
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Renders nothing in read-only mode, so no add, remove, cancel or finish buttons appear.
        /// </summary>
        private void BuildLeftContent(RenderTreeBuilder builder)
        {
            if (Readonly)
            {
                return;
            }

            builder.OpenComponent<MudPaper>(0);
            builder.AddComponentParameter(1, "class", "pa-2 pa-sm-4");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildPanelContent);
            builder.CloseComponent();
        }

        private void BuildPanelContent(RenderTreeBuilder builder)
        {
            // On small screens the heading and prompt are dropped to save space, and only the
            // buttons remain.
            if (!_isScreenSizeSmall)
            {
                builder.OpenComponent<MudText>(0);
                builder.AddComponentParameter(1, "Typo", Typo.h6);
                builder.AddAttribute(2, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.SetLocation)));
                builder.CloseComponent();

                builder.OpenComponent<MudText>(3);
                builder.AddAttribute(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.IncidentMapPrompt)));
                builder.CloseComponent();
            }

            // Small screens get Medium icon buttons and Small text buttons; larger screens get
            // ExtraLarge and Medium.
            ButtonSize iconButtonSize = _isScreenSizeSmall ? ButtonSize.Medium : ButtonSize.ExtraLarge;
            ButtonSize buttonSize = _isScreenSizeSmall ? ButtonSize.Small : ButtonSize.Medium;

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "d-flex my-1 my-sm-4 gap-4");

            builder.OpenComponent<BrirobexIconButton>(7);
            builder.AddComponentParameter(8, "Type", ButtonType.Secondary);
            builder.AddComponentParameter(9, "Size", iconButtonSize);
            builder.AddComponentParameter(10, "OnClick", EventCallback.Factory.Create(this, OnAddClicked));
            builder.AddComponentParameter(11, "Icon", "icon-location-06");
            builder.CloseComponent();

            builder.OpenComponent<BrirobexIconButton>(12);
            builder.AddComponentParameter(13, "Type", ButtonType.SecondaryDestructive);
            builder.AddComponentParameter(14, "Size", iconButtonSize);
            builder.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create(this, RemoveIncidentPin));
            // Raw SVG path markup, unlike the named icon used by the add button.
            builder.AddComponentParameter(16, "Icon", RemoveIcon);
            builder.CloseComponent();

            builder.CloseElement();

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "d-flex mt-3 mb-1 mt-sm-8 mb-sm-4 gap-4 justify-end");

            builder.OpenComponent<BrirobexButton>(19);
            builder.AddComponentParameter(20, "Type", ButtonType.Secondary);
            builder.AddComponentParameter(21, "Size", buttonSize);
            builder.AddComponentParameter(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelClicked));
            builder.AddAttribute(23, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.Cancel)));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexButton>(24);
            builder.AddComponentParameter(25, "Type", ButtonType.Primary);
            builder.AddComponentParameter(26, "Size", buttonSize);
            builder.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveClicked));
            builder.AddAttribute(28, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.Finish)));
            builder.CloseComponent();

            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // Subscribes without an immediate callback, then reads the current breakpoint once, so
            // ScreenSizeChanged runs exactly once at startup.
            await BreakpointService.SubscribeAsync(_breakpointSubscriptionId = Guid.NewGuid(), args => ScreenSizeChanged(args.Breakpoint), fireImmediately: false);
            var breakpoint = await BreakpointService.GetCurrentBreakpointAsync();

            ScreenSizeChanged(breakpoint);
        }

        public void Dispose()
        {
            BreakpointService.UnsubscribeAsync(_breakpointSubscriptionId);
        }

        /// <summary>
        /// Ignores its argument and asks the service whether MdAndUp fits the window. The screen
        /// counts as small when it does not, and the component re-renders only when the flag flips,
        /// for example from false to true when the window drops below Md.
        /// </summary>
        private async void ScreenSizeChanged(Breakpoint breakpoint)
        {
            var initialValue = _isScreenSizeSmall;
            var isMediaSize = await this.BreakpointService.IsBreakpointWithinWindowSizeAsync(Breakpoint.MdAndUp);
            _isScreenSizeSmall = !isMediaSize;

            if (initialValue != _isScreenSizeSmall)
            {
                await InvokeAsync(StateHasChanged);
            }
        }

        /// <summary>
        /// Runs through the OnMapLoaded callback. A saved incident location wins: its marker is
        /// drawn and the map flies to it. Without one, the map flies to the property's geofence
        /// centre, and with neither it stays where it is.
        /// </summary>
        public async Task MapLoaded()
        {
            // Wait to finished panned to property before starting to move towards incident location if
            await Task.Delay(TimeSpan.FromSeconds(WaitTimeAtPropertySeconds));

            if (IncidentLocation != null)
            {
                await CreateIncidentPin();
                await _propertyMap.Map.FlyTo(IncidentLocation.Coordinates.Latitude, IncidentLocation.Coordinates.Longitude);
            }
            else if (PropertyLocationDto != null)
            {
                await _propertyMap.Map.FlyTo(PropertyLocationDto.GeoFenceCentre.Latitude, PropertyLocationDto.GeoFenceCentre.Longitude);
            }
        }
        
        /// <summary>
        /// Acts only in placing mode. It drops any old marker, draws the new one, which also ends
        /// placing mode, tells the parent, and re-renders so the placing CSS class is removed.
        /// </summary>
        private async void MapTapped(double lat, double lng)
        {
            if (Readonly || !_isPlacingMarker)
            {
                return;
            }

            IncidentLocation = new Point(new GeoJSON.Net.Geometry.Position(lat, lng));

            await _propertyMap.Map.RemoveMarker(MarkerId);
            await CreateIncidentPin();
            await IncidentLocationChanged.InvokeAsync(IncidentLocation);
            await InvokeAsync(StateHasChanged);
        }
        
        /// <summary>
        /// The map has already moved the marker, so only the stored location and the parent need
        /// updating. The id argument is not used, and drags are ignored while placing.
        /// </summary>
        private async Task MarkerDragged(double lat, double lng, string id)
        {
            if (Readonly || _isPlacingMarker)
            {
                return;
            }

            IncidentLocation = new Point(new GeoJSON.Net.Geometry.Position(lat, lng));
            await IncidentLocationChanged.InvokeAsync(IncidentLocation);
            await InvokeAsync(StateHasChanged);
        }
        
        /// <summary>
        /// Needs IncidentLocation to be non-null. The marker is draggable only when not read-only,
        /// and adding it ends placing mode.
        /// </summary>
        private async Task CreateIncidentPin()
        {
            await ((IBaseMap)_propertyMap.Map).AddMarker(IncidentLocation.Coordinates.Latitude, IncidentLocation.Coordinates.Longitude, MarkerId, MarkerClass, "_content/Brirobex.WebBlazor.Components/images/risks/risk_read_pin_general_risk_51x33.png", !Readonly);
            _isPlacingMarker = false;
        }
        
        /// <summary>
        /// Clears the location and sends null to the parent before removing the marker. Placing
        /// mode is left as it was.
        /// </summary>
        private async Task RemoveIncidentPin()
        {
            IncidentLocation = null;
            await IncidentLocationChanged.InvokeAsync(null);
            await _propertyMap.Map.RemoveMarker(MarkerId);
        }

        /// <summary>
        /// Clears any existing marker so the next tap can place a fresh one. The re-render after
        /// this EventCallback applies the placing CSS class.
        /// </summary>
        private async Task OnAddClicked()
        {
            await _propertyMap.Map.RemoveMarker(MarkerId);
            _isPlacingMarker = true;
        }
    }
}
