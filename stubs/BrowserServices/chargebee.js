// Stand-in for the Chargebee billing browser script (window.Chargebee: init, getInstance,
// instance.openCheckout), served at /browser-services/chargebee.js. No payment can be taken here:
// the checkout opens as a plain panel that says so and can only be closed, so it never reports a
// successful payment and the subscription stays unpaid.
(function () {
    'use strict';

    var instance = null;

    function openCheckout(options) {
        options = options || {};
        var pagePromise = typeof options.hostedPage === 'function' ? options.hostedPage() : Promise.resolve(null);
        Promise.resolve(pagePromise).then(function (hostedPage) {
            var overlay = document.createElement('div');
            overlay.className = 'chargebee-stand-in';
            overlay.style.cssText = 'position:fixed;inset:0;z-index:100000;background:rgba(0,0,0,.45);display:flex;align-items:center;justify-content:center;';
            var panel = document.createElement('div');
            panel.setAttribute('role', 'dialog');
            panel.style.cssText = 'background:#fff;border-radius:8px;padding:24px;max-width:420px;font:14px sans-serif;box-shadow:0 4px 24px rgba(0,0,0,.3);';
            var title = document.createElement('h3');
            title.textContent = 'Checkout';
            title.style.margin = '0 0 12px';
            var text = document.createElement('p');
            text.textContent = 'Payments cannot be taken here. The subscription stays unpaid.';
            var reference = document.createElement('p');
            reference.style.color = '#666';
            reference.textContent = hostedPage && (hostedPage.id || hostedPage.Id) ? 'Checkout ' + (hostedPage.id || hostedPage.Id) : '';
            var close = document.createElement('button');
            close.type = 'button';
            close.textContent = 'Close';
            close.style.cssText = 'margin-top:12px;padding:8px 16px;';
            close.addEventListener('click', function () {
                overlay.remove();
                if (typeof options.close === 'function') {
                    options.close();
                }
            });
            panel.appendChild(title);
            panel.appendChild(text);
            panel.appendChild(reference);
            panel.appendChild(close);
            overlay.appendChild(panel);
            document.body.appendChild(overlay);
            if (typeof options.loaded === 'function') {
                options.loaded();
            }
        }, function (error) {
            if (typeof options.error === 'function') {
                options.error(error);
            }
        });
    }

    window.Chargebee = {
        init: function (settings) {
            instance = { site: settings && settings.site, openCheckout: openCheckout };
            return instance;
        },
        getInstance: function () {
            return instance;
        }
    };
})();
