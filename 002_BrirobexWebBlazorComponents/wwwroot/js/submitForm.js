// SubmitFormWrapper: submits the form with the id (or the form around or inside that element) the
// way a submit button would, so its validation and submit handlers run.
export function submitForm(elementId) {
    const element = document.getElementById(elementId);
    if (!element) {
        return;
    }
    const form = element instanceof HTMLFormElement
        ? element
        : element.closest('form') ?? element.querySelector('form');
    if (!form) {
        return;
    }
    if (typeof form.requestSubmit === 'function') {
        form.requestSubmit();
    } else {
        form.dispatchEvent(new Event('submit', { bubbles: true, cancelable: true }));
    }
}
