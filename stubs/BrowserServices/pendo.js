// Stand-in for the Pendo product-guide browser script (window.pendo: initialize, identify,
// isReady, clearSession), served at /browser-services/pendo.js. No guides are shown and nothing is
// sent: it only holds the current visitor and account.
(function () {
    'use strict';

    var pendo = {
        visitor: null,
        account: null,
        ready: false,
        initialize: function (options) {
            options = options || {};
            pendo.visitor = options.visitor || null;
            pendo.account = options.account || null;
            pendo.ready = true;
        },
        identify: function (options) {
            options = options || {};
            pendo.visitor = options.visitor || pendo.visitor;
            pendo.account = options.account || pendo.account;
        },
        isReady: function () {
            return pendo.ready;
        },
        clearSession: function () {
            pendo.visitor = null;
            pendo.account = null;
        }
    };

    window.pendo = pendo;
})();
