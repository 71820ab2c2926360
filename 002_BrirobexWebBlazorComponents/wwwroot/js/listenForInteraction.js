// ListenForInteractionWrapper: calls Callback() when the user interacts with the page (at most
// once a second), so the kiosk's idle timer can start again.
const events = ['pointerdown', 'keydown', 'touchstart', 'wheel', 'scroll'];
const minimumIntervalMs = 1000;
let listener = null;

export function addListenerForInteraction(dotNetRef) {
    removeListenerForInteraction();

    let last = 0;
    listener = () => {
        const now = Date.now();
        if (now - last < minimumIntervalMs) {
            return;
        }
        last = now;
        dotNetRef.invokeMethodAsync('Callback');
    };
    for (const name of events) {
        document.addEventListener(name, listener, { capture: true, passive: true });
    }
}

export function removeListenerForInteraction() {
    if (!listener) {
        return;
    }
    for (const name of events) {
        document.removeEventListener(name, listener, { capture: true });
    }
    listener = null;
}
