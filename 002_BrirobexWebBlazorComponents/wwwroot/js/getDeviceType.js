// GetDeviceTypeWrapper: "iOS", "android" (the two names the store redirect knows) or "desktop".
export function getDeviceType() {
    const userAgent = navigator.userAgent || '';
    // iPadOS presents itself as a Mac, but has a touch screen.
    if (/iPad|iPhone|iPod/.test(userAgent) || (navigator.platform === 'MacIntel' && navigator.maxTouchPoints > 1)) {
        return 'iOS';
    }
    if (/android/i.test(userAgent)) {
        return 'android';
    }
    return 'desktop';
}
