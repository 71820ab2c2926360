// Stand-in for the Segment analytics browser script (window.analytics: load, page, track,
// identify, reset), served at /browser-services/segment.js. Nothing is sent anywhere: the calls
// are kept in window.analytics.calls, newest last, for whoever wants to look.
(function () {
    'use strict';

    var analytics = {
        initialized: false,
        writeKey: null,
        userId: null,
        traits: {},
        calls: [],
        load: function (writeKey) {
            analytics.writeKey = writeKey;
            analytics.initialized = true;
        },
        page: function (name, properties) {
            analytics.calls.push({ type: 'page', name: name || document.title, properties: properties || {}, url: location.href });
        },
        track: function (event, properties) {
            analytics.calls.push({ type: 'track', event: event, properties: properties || {} });
        },
        identify: function (userId, traits) {
            analytics.userId = userId;
            analytics.traits = traits || {};
            analytics.calls.push({ type: 'identify', userId: userId, traits: analytics.traits });
        },
        reset: function () {
            analytics.userId = null;
            analytics.traits = {};
            analytics.calls.push({ type: 'reset' });
        }
    };

    window.analytics = analytics;
})();
