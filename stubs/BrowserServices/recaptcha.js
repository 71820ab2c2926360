// Stand-in for the reCAPTCHA browser script (window.grecaptcha: render, reset, getResponse),
// served at /browser-services/recaptcha.js. No challenge service can be reached here: each widget
// is a plain "I'm not a robot" check box whose ticking answers with a token made in the page.
(function () {
    'use strict';

    var widgets = [];

    function render(container, parameters) {
        var element = typeof container === 'string' ? document.getElementById(container) : container;
        var widgetId = widgets.length;
        var widget = { response: '', parameters: parameters || {}, checkbox: null };
        widgets.push(widget);

        var label = document.createElement('label');
        label.style.cssText = 'display:inline-flex;align-items:center;gap:8px;padding:12px 16px;border:1px solid #d3d3d3;border-radius:3px;background:#f9f9f9;font:14px sans-serif;cursor:pointer;';
        var checkbox = document.createElement('input');
        checkbox.type = 'checkbox';
        checkbox.className = 'recaptcha-stand-in-checkbox';
        checkbox.addEventListener('change', function () {
            if (checkbox.checked) {
                widget.response = 'stand-in-' + Date.now().toString(36) + Math.random().toString(36).slice(2);
                if (typeof widget.parameters.callback === 'function') {
                    widget.parameters.callback(widget.response);
                }
            } else {
                widget.response = '';
            }
        });
        widget.checkbox = checkbox;
        label.appendChild(checkbox);
        label.appendChild(document.createTextNode("I'm not a robot"));
        element.appendChild(label);
        return widgetId;
    }

    function reset(widgetId) {
        var widget = widgets[widgetId === undefined ? 0 : widgetId];
        if (widget) {
            widget.response = '';
            widget.checkbox.checked = false;
        }
    }

    function getResponse(widgetId) {
        var widget = widgets[widgetId === undefined ? 0 : widgetId];
        return widget ? widget.response : '';
    }

    window.grecaptcha = {
        render: render,
        reset: reset,
        getResponse: getResponse,
        ready: function (callback) { callback(); }
    };
})();
