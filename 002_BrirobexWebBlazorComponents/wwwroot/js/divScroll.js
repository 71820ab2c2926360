// DivScrollInteropWrapper: calls ScrolledToBottom(elementId) each time the element is scrolled to
// its end, whether the element scrolls itself or the page scrolls it into view.
const listeners = new Map();
const bottomMarginPx = 20;

export function listenForScrollToBottom(elementId, dotNetRef) {
    listeners.get(elementId)?.stop();

    let atBottom = false;
    const check = () => {
        const element = document.getElementById(elementId);
        if (!element) {
            return;
        }
        const scrollsItself = element.scrollHeight > element.clientHeight + 1;
        const reached = scrollsItself
            ? element.scrollTop + element.clientHeight >= element.scrollHeight - bottomMarginPx
            : element.getBoundingClientRect().bottom <= window.innerHeight + bottomMarginPx;
        // Reported once per arrival; moving away (or new content) arms it again.
        if (reached && !atBottom) {
            dotNetRef.invokeMethodAsync('ScrolledToBottom', elementId);
        }
        atBottom = reached;
    };

    // Capturing on the document sees the scrolling of the element and of any container above it.
    document.addEventListener('scroll', check, { capture: true, passive: true });
    listeners.set(elementId, { stop: () => document.removeEventListener('scroll', check, { capture: true }) });
}
