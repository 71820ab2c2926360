// JsCallbackWrapper: lets plain HTML (map popups) reach .NET handlers by name, through the global
// callCallback(data, callbackName) that their onclick attributes call.
const callbacks = new Map();

export function setupCallback(dotNetRef, callbackName) {
    callbacks.set(callbackName, dotNetRef);
    window.callCallback = callCallback;
}

function callCallback(data, callbackName) {
    const dotNetRef = callbacks.get(callbackName);
    if (dotNetRef) {
        return dotNetRef.invokeMethodAsync('JsCallBack', callbackName, JSON.stringify(data));
    }
}
