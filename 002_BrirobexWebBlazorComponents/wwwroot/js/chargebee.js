// ChargebeeInteropWrapper: opens the billing service's hosted checkout for a checkout the server
// prepared, and reports back CheckoutSuccess(checkoutId) or OpenCheckoutFailure().
const site = 'brirobex';
let dotNetRef = null;
let instance = null;

export async function initChargebee(reference) {
    dotNetRef = reference;
    try {
        await window.loadScript('chargebee');
        instance = window.Chargebee.init({ site });
    } catch (e) {
        console.warn('The billing script could not be loaded', e);
        instance = null;
    }
}

export async function openCheckout(subscriptionCheckout) {
    if (!instance) {
        await dotNetRef?.invokeMethodAsync('OpenCheckoutFailure');
        return;
    }
    try {
        instance.openCheckout({
            hostedPage: () => Promise.resolve(subscriptionCheckout),
            success: (hostedPageId) => dotNetRef.invokeMethodAsync('CheckoutSuccess', hostedPageId),
            error: () => dotNetRef.invokeMethodAsync('OpenCheckoutFailure'),
            close: () => { }
        });
    } catch (e) {
        console.warn('The checkout could not be opened', e);
        await dotNetRef.invokeMethodAsync('OpenCheckoutFailure');
    }
}
