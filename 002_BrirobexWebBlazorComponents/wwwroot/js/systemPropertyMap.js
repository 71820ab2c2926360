// SystemPropertyMapWrapper: the system administrators' map of every property. It reads the map
// data from the API path (the back end's Response wrapper around a string holding CSV with a
// header row, or GeoJSON, or a JSON list of rows), draws one point per property at its latitude
// and longitude in the #kepler-app element, shows a row's values when its point is clicked, and
// then calls MapDataLoaded. It draws with the map renderer in bundles/ on a blank local style.
import * as maplibregl from '../bundles/maplibre-gl.js';

maplibregl.setWorkerUrl(new URL('../bundles/maplibre-gl-worker.js', import.meta.url).href);

const containerId = 'kepler-app';
const sourceId = 'properties';
let map = null;

function waitForElement(id) {
    const element = document.getElementById(id);
    if (element) {
        return Promise.resolve(element);
    }
    return new Promise((resolve) => {
        const observer = new MutationObserver(() => {
            const rendered = document.getElementById(id);
            if (rendered) {
                observer.disconnect();
                resolve(rendered);
            }
        });
        observer.observe(document.body, { childList: true, subtree: true });
    });
}

function parseCsv(text) {
    const rows = [];
    let row = [];
    let field = '';
    let quoted = false;
    for (let i = 0; i < text.length; i++) {
        const c = text[i];
        if (quoted) {
            if (c === '"' && text[i + 1] === '"') {
                field += '"';
                i++;
            } else if (c === '"') {
                quoted = false;
            } else {
                field += c;
            }
        } else if (c === '"') {
            quoted = true;
        } else if (c === ',') {
            row.push(field);
            field = '';
        } else if (c === '\n' || c === '\r') {
            if (c === '\r' && text[i + 1] === '\n') {
                i++;
            }
            row.push(field);
            rows.push(row);
            row = [];
            field = '';
        } else {
            field += c;
        }
    }
    if (field !== '' || row.length > 0) {
        row.push(field);
        rows.push(row);
    }
    const [header, ...body] = rows.filter((r) => r.some((v) => v.trim() !== ''));
    return (body ?? []).map((r) => Object.fromEntries((header ?? []).map((name, i) => [name.trim(), r[i]])));
}

function findKey(row, names) {
    return Object.keys(row).find((key) => names.includes(key.toLowerCase()));
}

function rowsToFeatures(rows) {
    const features = [];
    for (const row of rows) {
        const latitudeKey = findKey(row, ['latitude', 'lat']);
        const longitudeKey = findKey(row, ['longitude', 'lng', 'lon', 'long']);
        const latitude = Number(row[latitudeKey]);
        const longitude = Number(row[longitudeKey]);
        if (latitudeKey && longitudeKey && Number.isFinite(latitude) && Number.isFinite(longitude)) {
            features.push({ type: 'Feature', geometry: { type: 'Point', coordinates: [longitude, latitude] }, properties: row });
        }
    }
    return features;
}

function toFeatures(content) {
    if (content === null || content === undefined) {
        return [];
    }
    let data = content;
    if (typeof content === 'string') {
        try {
            data = JSON.parse(content);
        } catch {
            return rowsToFeatures(parseCsv(content));
        }
    }
    if (data?.type === 'FeatureCollection') {
        return data.features ?? [];
    }
    return Array.isArray(data) ? rowsToFeatures(data) : [];
}

async function loadData(url) {
    const response = await fetch(url, { credentials: 'same-origin', headers: { Accept: 'application/json' } });
    if (!response.ok) {
        throw new Error(`The property map data could not be loaded (${response.status})`);
    }
    const text = await response.text();
    let body;
    try {
        body = JSON.parse(text);
    } catch {
        return toFeatures(text);
    }
    const content = body && typeof body === 'object' && !Array.isArray(body) && ('Content' in body || 'content' in body)
        ? body.Content ?? body.content
        : body;
    return toFeatures(content);
}

function escapeHtml(value) {
    return String(value ?? '').replace(/[&<>"']/g, (c) => ({ '&': '&amp;', '<': '&lt;', '>': '&gt;', '"': '&quot;', "'": '&#39;' })[c]);
}

// The renderer's stylesheet, which its controls and popups need.
function addStylesheet() {
    const href = new URL('../bundles/maplibre-gl.css', import.meta.url).href;
    if (![...document.querySelectorAll('link[rel=stylesheet]')].some((link) => link.href === href)) {
        const link = document.createElement('link');
        link.rel = 'stylesheet';
        link.href = href;
        document.head.appendChild(link);
    }
}

export async function initializeMap(dotNetRef, url) {
    addStylesheet();
    const element = await waitForElement(containerId);
    // The element fills the window below its top edge.
    element.style.height = `calc(100vh - ${Math.max(0, element.getBoundingClientRect().top + window.scrollY)}px)`;
    element.style.minHeight = '400px';

    let features = [];
    try {
        features = await loadData(url);
    } catch (e) {
        console.warn(e.message);
    }

    map?.remove();
    map = new maplibregl.Map({
        container: element,
        style: { version: 8, sources: {}, layers: [{ id: 'background', type: 'background', paint: { 'background-color': '#E4EAEC' } }] },
        center: [0, 0],
        zoom: 1,
        attributionControl: false
    });
    map.addControl(new maplibregl.NavigationControl(), 'top-right');

    map.on('load', () => {
        map.addSource(sourceId, { type: 'geojson', data: { type: 'FeatureCollection', features } });
        map.addLayer({
            id: sourceId, type: 'circle', source: sourceId,
            paint: { 'circle-radius': 5, 'circle-color': '#1D8AEF', 'circle-stroke-color': '#FFFFFF', 'circle-stroke-width': 1 }
        });
        if (features.length > 0) {
            const bounds = new maplibregl.LngLatBounds();
            for (const feature of features) {
                bounds.extend(feature.geometry.coordinates);
            }
            map.fitBounds(bounds, { padding: 40, maxZoom: 12, duration: 0 });
        }
        map.on('click', sourceId, (e) => {
            const feature = e.features[0];
            const rows = Object.entries(feature.properties)
                .map(([key, value]) => `<div><strong>${escapeHtml(key)}</strong>: ${escapeHtml(value)}</div>`)
                .join('');
            new maplibregl.Popup().setLngLat(feature.geometry.coordinates).setHTML(rows).addTo(map);
        });
        map.on('mouseenter', sourceId, () => { map.getCanvas().style.cursor = 'pointer'; });
        map.on('mouseleave', sourceId, () => { map.getCanvas().style.cursor = ''; });
        dotNetRef.invokeMethodAsync('MapDataLoaded');
    });
}
