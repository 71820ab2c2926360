// SegmentAnalyticsWrapper: sends page views, events and the identified user to the analytics
// service (window.analytics, loaded once with the write key).
let setup = null;

export function SetupAnalytics(writeKey) {
    setup ??= window.loadScript('segment').then(() => {
        if (!window.analytics.initialized) {
            window.analytics.load(writeKey);
        }
    }).catch((e) => {
        setup = null;
        console.warn('The analytics script could not be loaded', e);
    });
    return setup;
}

async function analytics() {
    await (setup ?? Promise.resolve());
    return window.analytics;
}

export async function SendPage(pageName, referrer) {
    const properties = referrer ? { referrer } : {};
    (await analytics())?.page(pageName ?? undefined, properties);
}

export async function SendTrack(eventName, properties) {
    (await analytics())?.track(eventName, properties ?? {});
}

export async function SendIdentify(userId, properties) {
    (await analytics())?.identify(userId, properties ?? {});
}

export async function ClearIdentifiedUser() {
    (await analytics())?.reset();
}
