// SetMaxHeightWrapper: gives both elements the height of the taller one, so side-by-side boxes
// line up. Returns the heights set.
export function setMaxHeight(elementId1, elementId2) {
    const first = document.getElementById(elementId1);
    const second = document.getElementById(elementId2);
    if (!first || !second) {
        return { height: 0 };
    }
    first.style.height = '';
    second.style.height = '';
    const height = Math.max(first.offsetHeight, second.offsetHeight);
    first.style.height = height + 'px';
    second.style.height = height + 'px';
    return { height };
}
