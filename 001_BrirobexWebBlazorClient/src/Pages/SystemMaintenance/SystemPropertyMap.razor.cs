/*
 * Shows a system-wide property map that relies on externally hosted JavaScript libraries.
 * Initialisation first turns on a loading overlay and renders it. It then loads each library
 * script in turn. Next it builds the map wrapper, giving it a callback that hides the overlay once
 * the map data has arrived, and finally starts the wrapper.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.InteropWrappers;
using System.Threading.Tasks;
using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance
{
    [Route("/system-maintenance/property-map")]
    public partial class SystemPropertyMap : ComponentBase
    {
        //----------------------------------------------------------------------------------------
        #region Injected services

        [Inject]
        private IJSRuntime JsRuntime { get; set; }

        #endregion
        //----------------------------------------------------------------------------------------      
        #region Variables

        private SystemPropertyMapWrapper _map;
        /// <summary>
        /// True from the start of initialisation until the wrapper's data-loaded callback runs.
        /// </summary>
        private bool _showLoadingOverlay;

        #endregion
        //----------------------------------------------------------------------------------------
        #region Init Methods
        protected override async Task OnInitializedAsync()
        {
            _showLoadingOverlay = true;
            // Forces a render so the overlay is visible while the slow script loads below are
            // awaited.
            await InvokeAsync(StateHasChanged);

            #region Import required dependencies

            // Each load is awaited in order because later scripts use globals from earlier ones.
            // For example, react-dom and react-redux need React, and kepler.gl is loaded last
            // because it needs all of them.
            await JsScriptLoader.LoadScript(JsRuntime, "https://unpkg.com/react@16.8.4/umd/react.production.min.js");
            await JsScriptLoader.LoadScript(JsRuntime, "https://unpkg.com/react-dom@16.8.4/umd/react-dom.production.min.js");
            await JsScriptLoader.LoadScript(JsRuntime, "https://unpkg.com/redux@3.7.2/dist/redux.js");
            await JsScriptLoader.LoadScript(JsRuntime, "https://unpkg.com/react-redux@5.1.1/dist/react-redux.min.js");
            await JsScriptLoader.LoadScript(JsRuntime, "https://unpkg.com/styled-components@4.1.3/dist/styled-components.min.js");
            await JsScriptLoader.LoadScript(JsRuntime, "https://unpkg.com/react-virtualized@9.21.0/dist/umd/react-virtualized.js");
            await JsScriptLoader.LoadScript(JsRuntime, "https://unpkg.com/kepler.gl@1.1.13/umd/keplergl.min.js");
            #endregion

            // The callback is assigned before Init runs, so it is already in place when the
            // data-loaded notification arrives.
            _map = new SystemPropertyMapWrapper(JsRuntime)
            {
                OnMapDataLoaded = () =>
                {
                    _showLoadingOverlay = false;
                    // Routed through InvokeAsync because the notification may arrive outside the
                    // component's render context. The call is not awaited.
                    this.InvokeAsync(StateHasChanged);
                }
            };
            await _map.Init();
        }
    }
     
 
    #endregion
}
