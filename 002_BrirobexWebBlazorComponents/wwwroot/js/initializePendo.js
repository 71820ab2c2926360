// InitializePendoWrapper: starts the product-guide service's session (window.pendo) for the user
// and their active company, or anonymously, and ends it.
let loaded = null;

function pendo() {
    loaded ??= window.loadScript('pendo').catch((e) => {
        loaded = null;
        console.warn('The product guide script could not be loaded', e);
    });
    return loaded.then(() => window.pendo);
}

function identity(visitorId, accountId, userId, email, fullName, companyId, companyName, companiesCount, hasTeamLocator) {
    return {
        visitor: { id: visitorId, userId, email, full_name: fullName, companiesCount },
        account: { id: accountId, companyId, name: companyName, hasTeamLocator }
    };
}

export async function initializeAnonymous() {
    // An empty visitor id is an anonymous visitor.
    (await pendo())?.initialize({ visitor: { id: '' } });
}

export async function initialize(...args) {
    const service = await pendo();
    if (!service) {
        return;
    }
    const options = identity(...args);
    if (service.isReady?.()) {
        service.identify(options);
    } else {
        service.initialize(options);
    }
}

export async function identify(...args) {
    (await pendo())?.identify(identity(...args));
}

export async function clearSession() {
    (await pendo())?.clearSession();
}
