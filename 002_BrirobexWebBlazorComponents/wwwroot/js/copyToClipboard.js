// CopyToClipboardWrapper: copies text to the clipboard and then calls CopyToClipboardFinished.
let dotNetRef = null;

export function initCopyToClipboard(reference) {
    dotNetRef = reference;
}

export async function copyToClipboard(text) {
    try {
        await navigator.clipboard.writeText(text);
    } catch (e) {
        // Without the clipboard API (or its permission) the older copy command is used.
        const textArea = document.createElement('textarea');
        textArea.value = text;
        textArea.setAttribute('readonly', '');
        textArea.style.position = 'fixed';
        textArea.style.opacity = '0';
        document.body.appendChild(textArea);
        textArea.select();
        document.execCommand('copy');
        textArea.remove();
    }
    await dotNetRef?.invokeMethodAsync('CopyToClipboardFinished');
}
