// Global functions that the client and the component library call on window through IJSRuntime:
// loadScript (JsScriptLoader), googleRecaptcha and resetRecaptcha (ErrorHandling/Recaptcha) and
// checkServerConnection (KioskTimerService).
(function () {
    'use strict';

    // Short names and addresses of the scripts loadScript knows. The outside browser services are
    // served here by stand-ins (stubs/BrowserServices/, served under /browser-services/). A null
    // entry is a script whose work is done locally, so nothing is loaded: the property map's
    // kepler.gl stack is replaced by the map renderer in the component library's bundles/, and the
    // chart stand-in in stubs/ThirdParty needs no script.
    var scripts = {
        recaptcha: '/browser-services/recaptcha.js',
        chargebee: '/browser-services/chargebee.js',
        segment: '/browser-services/segment.js',
        pendo: '/browser-services/pendo.js',
        'https://unpkg.com/react@16.8.4/umd/react.production.min.js': null,
        'https://unpkg.com/react-dom@16.8.4/umd/react-dom.production.min.js': null,
        'https://unpkg.com/redux@3.7.2/dist/redux.js': null,
        'https://unpkg.com/react-redux@5.1.1/dist/react-redux.min.js': null,
        'https://unpkg.com/styled-components@4.1.3/dist/styled-components.min.js': null,
        'https://unpkg.com/react-virtualized@9.21.0/dist/umd/react-virtualized.js': null,
        'https://unpkg.com/kepler.gl@1.1.13/umd/keplergl.min.js': null,
        '_content/Syncfusion.Blazor.Core/scripts/syncfusion-blazor.min.js': null
    };

    var loading = {};

    // Loads a script once, by short name or address; the promise settles when it has run.
    window.loadScript = function (scriptName) {
        var src = Object.prototype.hasOwnProperty.call(scripts, scriptName) ? scripts[scriptName] : scriptName;
        if (src === null) {
            return Promise.resolve();
        }
        if (!loading[src]) {
            loading[src] = new Promise(function (resolve, reject) {
                var script = document.createElement('script');
                script.src = src;
                script.async = true;
                script.onload = function () { resolve(); };
                script.onerror = function () {
                    delete loading[src];
                    script.remove();
                    reject(new Error('Could not load script ' + src));
                };
                document.head.appendChild(script);
            });
        }
        return loading[src];
    };

    // Renders the captcha widget into the element and returns its id plus one, since the caller
    // takes 0 as a failure and the first widget's id is 0.
    window.googleRecaptcha = async function (dotNetRef, elementId, siteKey) {
        await window.loadScript('recaptcha');
        var element = document.getElementById(elementId);
        if (!element || !window.grecaptcha) {
            return 0;
        }
        var widgetId = window.grecaptcha.render(element, {
            sitekey: siteKey,
            callback: function (response) {
                dotNetRef.invokeMethodAsync('CallbackOnSuccess', response);
            },
            'expired-callback': function () {
                dotNetRef.invokeMethodAsync('CallbackOnExpired', '');
            }
        });
        return widgetId + 1;
    };

    window.resetRecaptcha = function (inputId) {
        if (window.grecaptcha) {
            window.grecaptcha.reset(inputId - 1);
        }
    };

    // True when the server that served the app answers.
    window.checkServerConnection = async function () {
        try {
            var response = await fetch(document.baseURI, { method: 'HEAD', cache: 'no-store' });
            return response.ok;
        } catch (e) {
            return false;
        }
    };
})();
