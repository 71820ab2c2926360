// SetResponsivePageHeightWrapper: keeps the element exactly as high as the visible window, which
// 100vh is not on phones whose browser bars come and go.
const watched = new Set();

function fit() {
    const height = (window.visualViewport?.height ?? window.innerHeight) + 'px';
    for (const elementId of watched) {
        const element = document.getElementById(elementId);
        if (element) {
            element.style.height = height;
        }
    }
}

export function setResponsivePageHeight(elementId) {
    if (watched.size === 0) {
        window.addEventListener('resize', fit);
        window.addEventListener('orientationchange', fit);
    }
    watched.add(elementId);
    fit();
}
