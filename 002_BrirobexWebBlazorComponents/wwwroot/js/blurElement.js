// BlurElementWrapper: takes the focus off every element of a class, which also closes an
// on-screen keyboard.
export function blurElement(className) {
    for (const element of document.getElementsByClassName(className)) {
        element.blur();
        if (element.contains(document.activeElement)) {
            document.activeElement.blur();
        }
    }
}
