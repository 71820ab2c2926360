// KioskButtonInteropWrapper: reports each tap on the element (ElementTapped) straight from the
// touch, as kiosks are used by touch; the element may still be rendering when this is called.
export function listenOnElement(elementId, dotNetRef) {
    const attach = (element) => {
        element.addEventListener('touchend', () => {
            if (!element.disabled) {
                dotNetRef.invokeMethodAsync('ElementTapped');
            }
        }, { passive: true });
    };

    const element = document.getElementById(elementId);
    if (element) {
        attach(element);
        return;
    }
    const observer = new MutationObserver(() => {
        const rendered = document.getElementById(elementId);
        if (rendered) {
            observer.disconnect();
            attach(rendered);
        }
    });
    observer.observe(document.body, { childList: true, subtree: true });
}
