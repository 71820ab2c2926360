// MudComponentPatchWrapper: sets the inputmode (the on-screen keyboard kind, e.g. "numeric") of
// the inputs with the class inside the parent element, which the component doesn't offer itself.
export function setInputMode(elementParentId, elementClassName, inputMode) {
    const parent = document.getElementById(elementParentId);
    if (!parent) {
        throw new Error(`No element with id ${elementParentId}`);
    }
    const elements = parent.getElementsByClassName(elementClassName);
    if (elements.length === 0) {
        throw new Error(`No element of class ${elementClassName} in ${elementParentId}`);
    }
    for (const element of elements) {
        element.setAttribute('inputmode', inputMode);
    }
}
