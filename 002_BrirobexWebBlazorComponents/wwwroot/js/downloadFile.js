// DownloadFileWrapper: saves a file from an address or from base64 data under a file name.
export function downloadFromUrl(filename, url) {
    const link = document.createElement('a');
    link.href = url;
    link.download = filename ?? '';
    link.rel = 'noopener';
    document.body.appendChild(link);
    link.click();
    link.remove();
}

export function saveAsFile(filename, base64Data) {
    const bytes = Uint8Array.from(atob(base64Data), (c) => c.charCodeAt(0));
    const url = URL.createObjectURL(new Blob([bytes], { type: 'application/octet-stream' }));
    downloadFromUrl(filename, url);
    setTimeout(() => URL.revokeObjectURL(url), 10000);
}
