// FileInputDropZoneWrapper: files dropped on the drop zone are given to the file input, which
// then raises its change event as if they had been picked.
export function initializeFileDropZone(dropZoneElement, fileInputElement) {
    const highlight = (e) => {
        e.preventDefault();
        dropZoneElement.classList.add('hover');
    };
    const unhighlight = (e) => {
        e.preventDefault();
        dropZoneElement.classList.remove('hover');
    };
    const drop = (e) => {
        e.preventDefault();
        dropZoneElement.classList.remove('hover');
        if (!e.dataTransfer || e.dataTransfer.files.length === 0) {
            return;
        }
        fileInputElement.files = e.dataTransfer.files;
        fileInputElement.dispatchEvent(new Event('change', { bubbles: true }));
    };

    dropZoneElement.addEventListener('dragenter', highlight);
    dropZoneElement.addEventListener('dragover', highlight);
    dropZoneElement.addEventListener('dragleave', unhighlight);
    dropZoneElement.addEventListener('drop', drop);
}
