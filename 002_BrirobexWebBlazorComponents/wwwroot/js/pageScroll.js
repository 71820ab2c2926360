// PageScrollInteropWrapper: scrolls to an element found by id. An element that scrolls its own
// content is scrolled within; any other element is scrolled into view.
function scrollsItself(element) {
    const overflow = getComputedStyle(element).overflowY;
    return (overflow === 'auto' || overflow === 'scroll') && element.scrollHeight > element.clientHeight;
}

export function scrollToBottom(elementId) {
    const element = document.getElementById(elementId);
    if (!element) {
        return;
    }
    if (scrollsItself(element)) {
        element.scrollTo({ top: element.scrollHeight, behavior: 'smooth' });
    } else {
        element.scrollIntoView({ block: 'end', behavior: 'smooth' });
    }
}

export function scrollToTop(elementId) {
    const element = document.getElementById(elementId);
    if (!element) {
        return;
    }
    if (scrollsItself(element)) {
        element.scrollTo({ top: 0, behavior: 'smooth' });
    } else {
        element.scrollIntoView({ block: 'start', behavior: 'smooth' });
    }
}

export function scrollToCenter(elementId) {
    document.getElementById(elementId)?.scrollIntoView({ block: 'center', behavior: 'smooth' });
}

// While an input is focused its element (e.g. the field's section) is brought to the top, clear of
// an on-screen keyboard, and marked as focused until the input loses the focus.
let focusedElement = null;

export function focusElement(elementId) {
    const element = document.getElementById(elementId);
    if (!element) {
        return;
    }
    unFocus();
    focusedElement = element;
    element.classList.add('is-focused-element');
    element.scrollIntoView({ block: 'start', behavior: 'smooth' });
}

export function unFocus() {
    focusedElement?.classList.remove('is-focused-element');
    focusedElement = null;
}
