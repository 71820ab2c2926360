// ImageResizeWrapper: redraws an image (a data URL) to fit within width x height, optionally
// cropped to a centred square first, and returns it as a data URL in the given format
// ("jpeg", "png", "webp").
export async function resizedataURL(imgBase64, width, height, cropToSquare, format) {
    const image = new Image();
    image.src = imgBase64;
    await image.decode();

    let sourceX = 0;
    let sourceY = 0;
    let sourceWidth = image.naturalWidth;
    let sourceHeight = image.naturalHeight;
    if (cropToSquare) {
        const side = Math.min(sourceWidth, sourceHeight);
        sourceX = (sourceWidth - side) / 2;
        sourceY = (sourceHeight - side) / 2;
        sourceWidth = side;
        sourceHeight = side;
    }

    // Kept in proportion and never enlarged.
    const scale = Math.min(1, width / sourceWidth, height / sourceHeight);
    const canvas = document.createElement('canvas');
    canvas.width = Math.max(1, Math.round(sourceWidth * scale));
    canvas.height = Math.max(1, Math.round(sourceHeight * scale));

    const context = canvas.getContext('2d');
    const mimeType = 'image/' + (format || 'jpeg').toLowerCase().replace(/^jpg$/, 'jpeg');
    if (mimeType === 'image/jpeg') {
        // JPEG has no transparency: transparent parts become white rather than black.
        context.fillStyle = '#FFFFFF';
        context.fillRect(0, 0, canvas.width, canvas.height);
    }
    context.drawImage(image, sourceX, sourceY, sourceWidth, sourceHeight, 0, 0, canvas.width, canvas.height);

    return canvas.toDataURL(mimeType, 0.9);
}
