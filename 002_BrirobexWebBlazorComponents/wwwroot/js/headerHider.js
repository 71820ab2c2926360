// PropertyPageHeaderHiderInteropWrapper: tells .NET (ChangeFarmHeaderVisibility) to hide the
// property page's header while the user scrolls down and to show it again when scrolling up or
// back at the top.
const thresholdPx = 60;
let listener = null;

export function setup(dotNetRef) {
    tearDown();

    const positions = new WeakMap();
    let isHidden = false;
    const onScroll = (e) => {
        const target = e.target === document ? document.scrollingElement : e.target;
        if (!target || typeof target.scrollTop !== 'number') {
            return;
        }
        const top = target.scrollTop;
        const previous = positions.get(target) ?? 0;
        positions.set(target, top);
        const hide = top > thresholdPx && top > previous;
        const show = top <= thresholdPx || top < previous;
        if (hide && !isHidden) {
            isHidden = true;
            dotNetRef.invokeMethodAsync('ChangeFarmHeaderVisibility', true);
        } else if (show && isHidden) {
            isHidden = false;
            dotNetRef.invokeMethodAsync('ChangeFarmHeaderVisibility', false);
        }
    };

    document.addEventListener('scroll', onScroll, { capture: true, passive: true });
    listener = onScroll;
}

export function tearDown() {
    if (listener) {
        document.removeEventListener('scroll', listener, { capture: true });
        listener = null;
    }
}
