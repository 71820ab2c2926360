// ViewportSizeCheckingWrapper: tells .NET whether the viewport is at most the threshold wide (a
// CSS length such as "63.99rem"), at once and each time that changes.
export function subscribeToResizeEvent(dotNetRef, threshold) {
    const query = window.matchMedia(`(max-width: ${threshold})`);
    const report = () => dotNetRef.invokeMethodAsync('UpdateIsViewportWidthBelowThreshold', query.matches);
    query.addEventListener('change', report);
    report();
}
