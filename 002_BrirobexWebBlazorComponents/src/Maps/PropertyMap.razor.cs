/*
 * Extends GenericMap to draw a property's geofence as a blue feature layer and frame the map
 * around it. Setting PropertyLocationDto updates the default centre and zoom, and queues a redraw
 * that runs only once the map has loaded. Before the external map loads,
 * OnBeforeExternalMapLoadInvoked falls back to the browser's geolocation when there is neither a
 * default location nor a geofence, then draws the property. Every redraw removes the boundary
 * layer before adding it again.
 */
using System.Linq;
using System.Threading.Tasks;
using GeoJSON.Net.Geometry;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using BriroBex.Portable.Common.Geography;
using BriroBex.Portable.Common.Utils;
using Darnton.Blazor.DeviceInterop.Geolocation;
using Portable.Dtos.Properties;
using Brirobex.WebBlazor.Components.Models.Maps;
using Brirobex.WebBlazor.Components.Utils;

namespace Brirobex.WebBlazor.Components.Maps
{
    public class PropertyMap : GenericMap
    {
        /// <summary>
        /// Outline colour for the property boundary layer.
        /// </summary>
        private const string PropertyBoundaryColour = "#0000FF";

        private PropertyLocationDto _propertyLocationDto;
        
        [Inject]
        private IJSRuntime JsRuntime { get; set; } = null!;
        
        [Parameter]
        public PropertyLocationDto PropertyLocationDto
        {
            get => _propertyLocationDto;
            set
            {
                // Assigning the same value, as compared by ==, returns early, so re-rendering the
                // parent causes no redraw.
                if (_propertyLocationDto == value)
                {
                    return;
                }

                _propertyLocationDto = value;

                if (_propertyLocationDto != null)
                {
                    DefaultLocation = _propertyLocationDto.GeoFenceCentre;
                    // A null CircleRadius falls back to DefaultUserLocationZoomRadiusMetres before
                    // conversion.
                    DefaultZoomRadiusMetres = GeographyUtils.ConvertRadiusToZoomLevel(_propertyLocationDto.CircleRadius ?? DefaultUserLocationZoomRadiusMetres);
                }

                // The setter is synchronous, so the redraw and re-render are handed to the
                // component's dispatcher with InvokeAsync.
                InvokeAsync(async () =>
                {
                    await RedrawPropertyIfLoaded();
                    await InvokeAsync(StateHasChanged);
                });
            }
        }

        [Parameter]
        public bool HidePropertyBoundary { get; set; }
        
        /// <summary>
        /// Fixed layer id so the boundary can be found and removed on each redraw.
        /// </summary>
        private readonly FeatureLayerId _propertyBoundaryId = new("property_boundary");

        /// <summary>
        /// The user-location fallback runs first, so drawing the property afterwards can override
        /// the centre it set.
        /// </summary>
        protected override async Task OnBeforeExternalMapLoadInvoked()
        {
            await base.OnBeforeExternalMapLoadInvoked();

            await SetMapToUserLocationIfNoDefaultOrPropertyBoundary();
            await RedrawProperty();
        }

        internal async Task SetMapCenterAndZoomToProperty()
        {
            if (PropertyLocationDto?.GeoFence != null)
            {
                BoundingBox box = BoundingBox.FromGeometries(PropertyLocationDto.GeoFence.Features
                    .Select(f => f.Geometry));

                box.Pad(0.2); // add 20% padding in both directions
                double[][] bounds = MapUtils.ConvertBoundingBoxToMapBoundsArray(box);
                await Map.FitMapToBounds(bounds);
            }
        }

        /// <summary>
        /// Geolocation is only tried when nothing else can position the map. On success it centres
        /// there at the zoom level for a 1000 m radius; on failure the map is left unchanged.
        /// </summary>
        private async Task SetMapToUserLocationIfNoDefaultOrPropertyBoundary()
        {
            if (DefaultLocation != null || PropertyLocationDto?.GeoFence != null)
            {
                return;
            }
            
            var geoLocationService = new GeolocationService(JsRuntime);
            GeolocationResult result = await geoLocationService.GetCurrentPosition();

            if (result.IsSuccess)
            {
                await SetMapCenter(result.Position!.Coords.Latitude, result.Position.Coords.Longitude);
                await Map.SetZoom(GeographyUtils.ConvertRadiusToZoomLevel(1000d));
            }
        }
        
        private async Task RedrawPropertyIfLoaded()
        {
            if (!IsMapLoaded)
            {
                return;
            }

            await RedrawProperty();
        }
        
        private async Task RedrawProperty()
        {
            // Removing first keeps repeated redraws from stacking layers, and a geofence that has
            // become null leaves the boundary cleared.
            await RemoveFeatureLayers(_propertyBoundaryId);

            if (PropertyLocationDto?.GeoFence != null)
            {
                await DrawPropertyBoundary();
                await SetMapCenterToPropertyOrDefault();
            }
        }

        private async Task DrawPropertyBoundary()
        {
            if (!HidePropertyBoundary)
            {
                await AddFeatureLayer(PropertyLocationDto.GeoFence, _propertyBoundaryId, PropertyBoundaryColour, 1, null, null);
            }
        }

        /// <summary>
        /// Priority is geofence bounds, then default centre, then default zoom; the last two can
        /// both apply.
        /// </summary>
        private async Task SetMapCenterToPropertyOrDefault()
        {
            if (PropertyLocationDto?.GeoFence != null)
            {
                await SetMapCenterAndZoomToProperty();
                return;
            }

            if (DefaultLocation != null)
            {
                await SetMapCenter(DefaultLocation.Latitude, DefaultLocation.Longitude);
            }
                
            if (DefaultZoomRadiusMetres != null)
            {
                await Map.SetZoom(GeographyUtils.ConvertRadiusToZoomLevel(DefaultZoomRadiusMetres.Value));
            }
        }
    }
}
