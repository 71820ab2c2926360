// The map module of MapboxInteropWrapper and OldMapBoxInteropWrapper: every function takes the
// wrapper's instance id first, so several maps can share it. It draws with MapLibre GL (npm
// maplibre-gl; the build copies its dist files beside this one as maplibre-gl.js,
// maplibre-gl-worker.js and maplibre-gl.css) on a blank local style: no tiles, glyphs or sprites
// can be fetched here, so the map shows the sources, layers, markers and popups the code adds.
// Drawing and editing of features (polygons and lines) are done here with the renderer's events.
import * as maplibregl from './maplibre-gl.js';

maplibregl.setWorkerUrl(new URL('./maplibre-gl-worker.js', import.meta.url).href);

const maps = new Map();

// Property under which each feature's id is copied, so feature state and clicks work with the
// string ids the code gives its features.
const featureIdKey = '__fid';
const drawSource = '__draw';
const drawHandleSource = '__draw-handles';
const drawFillLayer = '__draw-fill';
const drawLineLayer = '__draw-line';
const drawMidpointLayer = '__draw-midpoint';
const drawVertexLayer = '__draw-vertex';
const snapDistancePx = 8;

function blankStyle() {
    return {
        version: 8,
        name: 'blank',
        sources: {},
        layers: [{ id: 'background', type: 'background', paint: { 'background-color': '#E4EAEC' } }]
    };
}

// ---------------------------------------------------------------------------------------------
// Instances

function instance(instanceId) {
    return maps.get(instanceId) ?? null;
}

// A map whose element has left the page is removed, since its wrapper is gone too (the older
// wrapper never removes its map).
let pageObserver = null;

function watchPage() {
    pageObserver ??= new MutationObserver(() => {
        for (const inst of [...maps.values()]) {
            if (!inst.element.isConnected) {
                destroy(inst);
            }
        }
    });
    pageObserver.observe(document.body, { childList: true, subtree: true });
}

// Calls the wrapper, unless its map is gone.
function send(inst, method, ...args) {
    if (inst.removed) {
        return;
    }
    if (!inst.element.isConnected) {
        destroy(inst);
        return;
    }
    inst.dotNetRef.invokeMethodAsync(method, ...args).catch((e) => console.warn(`Map: ${method} was not delivered`, e));
}

function destroy(inst) {
    if (inst.removed) {
        return;
    }
    inst.removed = true;
    stopKeyboard(inst);
    for (const marker of inst.markers.values()) {
        marker.remove();
    }
    for (const popup of [...inst.popups]) {
        popup.remove();
    }
    inst.map.remove();
    maps.delete(inst.id);
}

export async function setupMap(instanceId, dotNetRef, element, config) {
    const existing = instance(instanceId);
    if (existing) {
        destroy(existing);
    }
    // The page may have re-rendered its map away (e.g. just before it navigates): no map for a gone element.
    if (!element) {
        return;
    }

    // OldMapBoxInteropWrapper's settings have mapboxApiAccessToken, MapboxInteropWrapper's have
    // accessToken. The access token and the configured style address belong to the outside
    // service and are not used.
    const isOld = Object.prototype.hasOwnProperty.call(config, 'mapboxApiAccessToken');
    const position = (isOld ? config.center : config.initialPosition) ?? {};
    const enabled = (isOld ? config.enabled : config.mapEnabled) !== false;
    const showControls = (isOld ? config.showControls : config.navigationControl) !== false;

    const map = new maplibregl.Map({
        container: element,
        style: blankStyle(),
        center: [position.longitude ?? 0, position.latitude ?? 0],
        zoom: (isOld ? config.zoom : config.initialZoom) ?? 1,
        interactive: enabled,
        attributionControl: false
    });
    if (showControls && enabled) {
        map.addControl(new maplibregl.NavigationControl(), 'top-right');
    }

    let markReady;
    const inst = {
        id: instanceId,
        isOld,
        dotNetRef,
        element,
        map,
        ready: new Promise((resolve) => { markReady = resolve; }),
        removed: false,
        markers: new Map(),
        popups: new Set(),
        hoverEffects: new Map(),
        sourceData: new Map(),
        draw: {
            color: (isOld ? config.defaultDrawColor : null) || '#0099CC',
            features: new Map(),
            selectedId: null,
            mode: 'simple_select',
            points: [],
            pointer: null,
            drag: null,
            keyListener: null
        }
    };
    maps.set(instanceId, inst);
    watchPage();

    map.on('error', (e) => console.error('Map:', e.error?.message ?? e.error ?? e));
    map.on('load', () => {
        addDrawLayers(inst);
        addDrawHandlers(inst);
        markReady();
        send(inst, 'SendMapLoaded');
    });
    map.on('idle', () => send(inst, 'SendMapIdle'));
    map.on('moveend', () => {
        const center = map.getCenter();
        send(inst, 'SendMapCenterChanged', center.lat, center.lng);
    });
    map.on('click', (e) => {
        send(inst, 'SendMapClicked', e.lngLat.lat, e.lngLat.lng, featureIdsAt(inst, e.point));
    });
}

export function removeMap(instanceId) {
    const inst = instance(instanceId);
    if (inst) {
        destroy(inst);
    }
}

// Ids of the code's own features drawn under a point, topmost first.
function featureIdsAt(inst, point) {
    const ids = [];
    for (const feature of inst.map.queryRenderedFeatures(point)) {
        if (feature.layer.id.startsWith('__draw') || feature.id === undefined || feature.id === null) {
            continue;
        }
        const id = String(feature.id);
        if (!ids.includes(id)) {
            ids.push(id);
        }
    }
    return ids;
}

// ---------------------------------------------------------------------------------------------
// Camera

export function setMapCenter(instanceId, latitude, longitude) {
    instance(instanceId)?.map.setCenter([longitude, latitude]);
}

export function setZoom(instanceId, zoom) {
    instance(instanceId)?.map.setZoom(zoom);
}

// bounds: two [longitude, latitude] corners.
export function fitMapToBounds(instanceId, bounds) {
    const inst = instance(instanceId);
    if (!inst || !Array.isArray(bounds) || bounds.length < 2 || bounds.flat().some((v) => !Number.isFinite(v))) {
        return;
    }
    inst.map.fitBounds(bounds, { duration: 0 });
}

export function resize(instanceId) {
    instance(instanceId)?.map.resize();
}

export function flyTo(instanceId, latitude, longitude, zoom) {
    const inst = instance(instanceId);
    if (!inst) {
        return;
    }
    inst.map.flyTo({ center: [longitude, latitude], zoom: zoom ?? inst.map.getZoom() });
}

// ---------------------------------------------------------------------------------------------
// Sources

// GeoJSON as the code serialises it, with each feature's id also under featureIdKey.
function prepareData(featureCollection) {
    const features = (featureCollection?.features ?? []).filter((f) => f && f.geometry);
    return {
        type: 'FeatureCollection',
        features: features.map((feature) => {
            const properties = { ...(feature.properties ?? {}) };
            const id = feature.id ?? properties.id;
            if (id !== undefined && id !== null) {
                properties[featureIdKey] = String(id);
            }
            return { type: 'Feature', id: feature.id, geometry: feature.geometry, properties };
        })
    };
}

function setSourceData(inst, sourceId, featureCollection) {
    const data = prepareData(featureCollection);
    inst.sourceData.set(sourceId, data);
    const source = inst.map.getSource(sourceId);
    if (source) {
        source.setData(data);
    } else {
        inst.map.addSource(sourceId, { type: 'geojson', data, promoteId: featureIdKey });
    }
}

export async function addDataSource(instanceId, featureCollectionJson, dataSourceId, dynamic) {
    const inst = instance(instanceId);
    if (!inst) {
        return;
    }
    await inst.ready;
    setSourceData(inst, dataSourceId, JSON.parse(featureCollectionJson));
}

export async function setDataSource(instanceId, featureCollectionJson, dataSourceId) {
    const inst = instance(instanceId);
    if (!inst) {
        return;
    }
    await inst.ready;
    setSourceData(inst, dataSourceId, JSON.parse(featureCollectionJson));
}

// Features with the id of one already in the source replace it; the others are added.
export async function updateDataSource(instanceId, featureCollectionJson, dataSourceId) {
    const inst = instance(instanceId);
    if (!inst) {
        return;
    }
    await inst.ready;
    const update = prepareData(JSON.parse(featureCollectionJson));
    const current = inst.sourceData.get(dataSourceId)?.features ?? [];
    const updatedIds = new Set(update.features.map((f) => f.properties[featureIdKey]).filter((id) => id !== undefined));
    const kept = current.filter((f) => !updatedIds.has(f.properties[featureIdKey]));
    setSourceData(inst, dataSourceId, { features: [...kept, ...update.features] });
}

export async function removeDataSource(instanceId, dataSourceId) {
    const inst = instance(instanceId);
    if (!inst) {
        return;
    }
    await inst.ready;
    const map = inst.map;
    if (!map.getSource(dataSourceId)) {
        return;
    }
    // A source can only go once no layer draws it.
    for (const layer of map.getStyle().layers) {
        if (layer.source === dataSourceId) {
            removeLayerNow(inst, layer.id);
        }
    }
    map.removeSource(dataSourceId);
    inst.sourceData.delete(dataSourceId);
}

// ---------------------------------------------------------------------------------------------
// Layers

// The expressions are written for the Mapbox renderer, whose "geometry-type" names a
// MultiPolygon "Polygon" (and so on); this renderer names it "MultiPolygon", so a comparison with
// a single type also accepts its multi type.
function adaptExpression(value) {
    if (!Array.isArray(value)) {
        return value;
    }
    if ((value[0] === '==' || value[0] === '!=') && value.length === 3 &&
        Array.isArray(value[1]) && value[1][0] === 'geometry-type' &&
        ['Point', 'LineString', 'Polygon'].includes(value[2])) {
        const types = ['literal', [value[2], 'Multi' + value[2]]];
        const test = ['in', ['geometry-type'], types];
        return value[0] === '==' ? test : ['!', test];
    }
    return value.map(adaptExpression);
}

function adaptLayer(layer) {
    const adapted = { ...layer };
    if (adapted.filter) {
        adapted.filter = adaptExpression(adapted.filter);
    }
    for (const group of ['paint', 'layout']) {
        if (adapted[group]) {
            adapted[group] = Object.fromEntries(Object.entries(adapted[group])
                .filter(([, v]) => v !== null && v !== undefined)
                .map(([k, v]) => [k, adaptExpression(v)]));
        }
    }
    return adapted;
}

function addLayerNow(inst, layer) {
    const map = inst.map;
    if (map.getLayer(layer.id)) {
        map.removeLayer(layer.id);
    }
    if (layer.source && !map.getSource(layer.source)) {
        console.warn(`Map: layer ${layer.id} names the source ${layer.source}, which has not been added`);
        return;
    }
    // The code's layers go under the drawing layers, which stay on top.
    map.addLayer(adaptLayer(layer), map.getLayer(drawFillLayer) ? drawFillLayer : undefined);
}

function removeLayerNow(inst, layerId) {
    for (const key of [...inst.hoverEffects.keys()]) {
        if (key.startsWith(layerId + '|')) {
            removeHoverEffectNow(inst, key);
        }
    }
    if (inst.map.getLayer(layerId)) {
        inst.map.removeLayer(layerId);
    }
}

export async function addLayer(instanceId, layerJson) {
    const inst = instance(instanceId);
    if (!inst) {
        return;
    }
    await inst.ready;
    addLayerNow(inst, JSON.parse(layerJson));
}

export async function removeLayer(instanceId, layerId) {
    const inst = instance(instanceId);
    if (!inst) {
        return;
    }
    await inst.ready;
    removeLayerNow(inst, layerId);
}

export async function setPaintProperty(instanceId, layerId, key, valueJson) {
    const inst = instance(instanceId);
    if (!inst) {
        return;
    }
    await inst.ready;
    if (inst.map.getLayer(layerId)) {
        inst.map.setPaintProperty(layerId, key, adaptExpression(JSON.parse(valueJson)));
    }
}

export async function updateFilter(instanceId, filterId, mapFilterJson) {
    const inst = instance(instanceId);
    if (!inst) {
        return;
    }
    await inst.ready;
    if (inst.map.getLayer(filterId)) {
        inst.map.setFilter(filterId, adaptExpression(JSON.parse(mapFilterJson)));
    }
}

export async function setFeatureState(instanceId, featureId, dataSourceId, stateName, value) {
    const inst = instance(instanceId);
    if (!inst) {
        return;
    }
    await inst.ready;
    if (inst.map.getSource(dataSourceId) && featureId !== null && featureId !== undefined) {
        inst.map.setFeatureState({ source: dataSourceId, id: String(featureId) }, { [stateName]: value });
    }
}

function loadImage(url) {
    return new Promise((resolve, reject) => {
        const image = new Image();
        image.crossOrigin = 'anonymous';
        image.onload = () => resolve(image);
        image.onerror = () => reject(new Error(`Could not load image ${url}`));
        image.src = url;
    });
}

// A symbol layer along lines (arrows), with the images it names; symbols: [{ Name, Url }].
export async function addArrowLayer(instanceId, layerJson, symbolsJson) {
    const inst = instance(instanceId);
    if (!inst) {
        return;
    }
    await inst.ready;
    const symbols = JSON.parse(symbolsJson) ?? [];
    await Promise.all(symbols.map(async (symbol) => {
        const name = symbol.Name ?? symbol.name;
        const url = symbol.Url ?? symbol.url;
        if (!name || !url || inst.map.hasImage(name)) {
            return;
        }
        try {
            const image = await loadImage(url);
            if (!inst.map.hasImage(name)) {
                inst.map.addImage(name, image);
            }
        } catch (e) {
            console.warn('Map:', e.message);
        }
    }));
    addLayerNow(inst, JSON.parse(layerJson));
}

// Features under the pointer get the feature state "hover".
export async function addHoverEffect(instanceId, layerId, dataSourceId) {
    const inst = instance(instanceId);
    if (!inst) {
        return;
    }
    await inst.ready;
    const key = layerId + '|' + dataSourceId;
    const map = inst.map;
    if (inst.hoverEffects.has(key) || !map.getLayer(layerId)) {
        return;
    }
    let hoveredId = null;
    const clear = () => {
        if (hoveredId !== null && map.getSource(dataSourceId)) {
            map.setFeatureState({ source: dataSourceId, id: hoveredId }, { hover: false });
        }
        hoveredId = null;
    };
    const onMove = (e) => {
        const id = e.features?.[0]?.id;
        if (id === undefined || id === null) {
            return;
        }
        if (id !== hoveredId) {
            clear();
            hoveredId = id;
            map.setFeatureState({ source: dataSourceId, id }, { hover: true });
        }
        map.getCanvas().style.cursor = 'pointer';
    };
    const onLeave = () => {
        clear();
        map.getCanvas().style.cursor = '';
    };
    map.on('mousemove', layerId, onMove);
    map.on('mouseleave', layerId, onLeave);
    inst.hoverEffects.set(key, { layerId, onMove, onLeave, clear });
}

function removeHoverEffectNow(inst, key) {
    const effect = inst.hoverEffects.get(key);
    if (!effect) {
        return;
    }
    effect.clear();
    inst.map.off('mousemove', effect.layerId, effect.onMove);
    inst.map.off('mouseleave', effect.layerId, effect.onLeave);
    inst.hoverEffects.delete(key);
}

export async function removeHoverEffect(instanceId, layerId, dataSourceId) {
    const inst = instance(instanceId);
    if (!inst) {
        return;
    }
    await inst.ready;
    removeHoverEffectNow(inst, layerId + '|' + dataSourceId);
}

// ---------------------------------------------------------------------------------------------
// Markers

function putMarker(inst, markerId, marker, element, clickable) {
    inst.markers.get(markerId)?.remove();
    inst.markers.set(markerId, marker);
    if (clickable) {
        element.style.cursor = 'pointer';
        element.addEventListener('click', (e) => {
            e.stopPropagation();
            send(inst, 'SendMarkerClicked', markerId);
        });
    }
    marker.on('dragend', () => {
        const position = marker.getLngLat();
        send(inst, 'SendMarkerDragged', position.lat, position.lng, markerId);
    });
    marker.addTo(inst.map);
}

// MapboxInteropWrapper: a marker made of html; anchor: center, top, bottom, left or right.
export function addMarker(instanceId, markerId, latitude, longitude, html, anchor, clickable, draggable) {
    const inst = instance(instanceId);
    if (!inst) {
        return;
    }
    const element = document.createElement('div');
    element.className = 'map-marker';
    element.innerHTML = html ?? '';
    const marker = new maplibregl.Marker({ element, anchor: anchor || 'center', draggable: !!draggable })
        .setLngLat([longitude, latitude]);
    putMarker(inst, markerId, marker, element, !!clickable);
}

// OldMapBoxInteropWrapper: a marker showing an image, with the given classes (without an image
// the classes alone draw it); pins stand on their point.
export function addImageMarker(instanceId, latitude, longitude, markerId, classNames, draggable, markerImagePath) {
    const inst = instance(instanceId);
    if (!inst) {
        return;
    }
    const element = document.createElement('div');
    element.className = classNames ?? '';
    if (markerImagePath) {
        const image = document.createElement('img');
        image.src = markerImagePath;
        image.alt = '';
        image.draggable = false;
        element.appendChild(image);
    }
    const anchor = /pin|marker/i.test(classNames ?? '') ? 'bottom' : 'center';
    const marker = new maplibregl.Marker({ element, anchor, draggable: !!draggable })
        .setLngLat([longitude, latitude]);
    putMarker(inst, markerId, marker, element, true);
}

export function removeMarker(instanceId, markerId) {
    const inst = instance(instanceId);
    if (!inst) {
        return;
    }
    inst.markers.get(markerId)?.remove();
    inst.markers.delete(markerId);
}

export function removeAllMarkers(instanceId) {
    const inst = instance(instanceId);
    if (!inst) {
        return;
    }
    for (const marker of inst.markers.values()) {
        marker.remove();
    }
    inst.markers.clear();
}

// ---------------------------------------------------------------------------------------------
// Popups

// Returns the popup, which the caller holds as a reference.
export function showPopup(instanceId, latitude, longitude, html) {
    const inst = instance(instanceId);
    if (!inst) {
        return {};
    }
    const popup = new maplibregl.Popup({ maxWidth: '360px' })
        .setLngLat([longitude, latitude])
        .setHTML(html ?? '')
        .addTo(inst.map);
    inst.popups.add(popup);
    popup.on('close', () => inst.popups.delete(popup));
    return popup;
}

export function closeAllPopups(instanceId) {
    const inst = instance(instanceId);
    if (!inst) {
        return;
    }
    for (const popup of [...inst.popups]) {
        popup.remove();
    }
}

// ---------------------------------------------------------------------------------------------
// Drawing and editing. The modes are named as the wrappers expect them: simple_select (features
// can be selected), direct_select (the selected feature's vertices can be dragged, and the
// midpoints between them dragged to add vertices), draw_polygon and draw_line_string (each click
// adds a vertex; clicking the last vertex again, clicking the first vertex of a polygon or Enter
// finishes; Escape cancels).

function newId() {
    return crypto.randomUUID?.() ?? Date.now().toString(36) + Math.random().toString(36).slice(2);
}

function cleanFeature(feature) {
    return JSON.stringify({ type: 'Feature', id: feature.id, geometry: feature.geometry, properties: feature.properties ?? {} });
}

function isDrawing(inst) {
    return inst.draw.mode === 'draw_polygon' || inst.draw.mode === 'draw_line_string';
}

function addDrawLayers(inst) {
    const map = inst.map;
    const empty = { type: 'FeatureCollection', features: [] };
    map.addSource(drawSource, { type: 'geojson', data: empty });
    map.addSource(drawHandleSource, { type: 'geojson', data: empty });
    const color = ['coalesce', ['get', 'color'], inst.draw.color];
    map.addLayer({
        id: drawFillLayer, type: 'fill', source: drawSource,
        filter: ['in', ['geometry-type'], ['literal', ['Polygon', 'MultiPolygon']]],
        paint: { 'fill-color': color, 'fill-opacity': ['case', ['boolean', ['get', '__selected'], false], 0.3, 0.15] }
    });
    map.addLayer({
        id: drawLineLayer, type: 'line', source: drawSource,
        layout: { 'line-cap': 'round', 'line-join': 'round' },
        paint: { 'line-color': color, 'line-width': ['case', ['boolean', ['get', '__selected'], false], 3, 2] }
    });
    map.addLayer({
        id: drawMidpointLayer, type: 'circle', source: drawHandleSource,
        filter: ['==', ['get', 'handle'], 'midpoint'],
        paint: { 'circle-radius': 4, 'circle-color': inst.draw.color, 'circle-opacity': 0.8 }
    });
    map.addLayer({
        id: drawVertexLayer, type: 'circle', source: drawHandleSource,
        filter: ['==', ['get', 'handle'], 'vertex'],
        paint: { 'circle-radius': 6, 'circle-color': '#FFFFFF', 'circle-stroke-color': inst.draw.color, 'circle-stroke-width': 2 }
    });
}

// The coordinate lists of a geometry, each with its path of indices.
function coordinateLists(geometry) {
    switch (geometry?.type) {
        case 'LineString':
            return [{ path: [], coordinates: geometry.coordinates, ring: false }];
        case 'MultiLineString':
            return geometry.coordinates.map((c, i) => ({ path: [i], coordinates: c, ring: false }));
        case 'Polygon':
            return geometry.coordinates.map((c, i) => ({ path: [i], coordinates: c, ring: true }));
        case 'MultiPolygon':
            return geometry.coordinates.flatMap((p, i) => p.map((c, j) => ({ path: [i, j], coordinates: c, ring: true })));
        default:
            return [];
    }
}

function listAt(geometry, path) {
    return coordinateLists(geometry).find((l) => l.path.join('.') === path.join('.'));
}

function renderDraw(inst) {
    const draw = inst.draw;
    const map = inst.map;
    if (!map.getSource(drawSource)) {
        return;
    }
    const shapes = [];
    const handles = [];
    for (const feature of draw.features.values()) {
        const selected = feature.id === draw.selectedId;
        shapes.push({
            type: 'Feature', geometry: feature.geometry,
            properties: { ...(feature.properties ?? {}), __drawId: feature.id, __selected: selected }
        });
        if (selected && draw.mode === 'direct_select') {
            for (const list of coordinateLists(feature.geometry)) {
                const count = list.ring ? list.coordinates.length - 1 : list.coordinates.length;
                for (let i = 0; i < count; i++) {
                    handles.push({
                        type: 'Feature', geometry: { type: 'Point', coordinates: list.coordinates[i] },
                        properties: { handle: 'vertex', path: list.path.join('.'), index: i }
                    });
                    const next = list.coordinates[i + 1];
                    if (next) {
                        const middle = [(list.coordinates[i][0] + next[0]) / 2, (list.coordinates[i][1] + next[1]) / 2];
                        handles.push({
                            type: 'Feature', geometry: { type: 'Point', coordinates: middle },
                            properties: { handle: 'midpoint', path: list.path.join('.'), index: i + 1 }
                        });
                    }
                }
            }
        }
    }
    if (isDrawing(inst) && draw.points.length > 0) {
        const coordinates = draw.pointer ? [...draw.points, draw.pointer] : [...draw.points];
        const geometry = draw.mode === 'draw_polygon' && coordinates.length >= 3
            ? { type: 'Polygon', coordinates: [[...coordinates, coordinates[0]]] }
            : { type: 'LineString', coordinates: coordinates.length > 1 ? coordinates : [coordinates[0], coordinates[0]] };
        shapes.push({ type: 'Feature', geometry, properties: { __selected: true } });
        for (const point of draw.points) {
            handles.push({ type: 'Feature', geometry: { type: 'Point', coordinates: point }, properties: { handle: 'vertex' } });
        }
    }
    map.getSource(drawSource).setData({ type: 'FeatureCollection', features: shapes });
    map.getSource(drawHandleSource).setData({ type: 'FeatureCollection', features: handles });
}

function setMode(inst, mode, { notify }) {
    const draw = inst.draw;
    const changed = draw.mode !== mode;
    draw.mode = mode;
    const map = inst.map;
    map.getCanvas().style.cursor = isDrawing(inst) ? 'crosshair' : '';
    if (isDrawing(inst)) {
        map.doubleClickZoom.disable();
        startKeyboard(inst);
    } else {
        draw.points = [];
        draw.pointer = null;
        if (inst.element.isConnected) {
            map.doubleClickZoom.enable();
        }
        stopKeyboard(inst);
    }
    renderDraw(inst);
    if (changed && notify) {
        if (inst.isOld) {
            send(inst, 'SendFeatureEditModeChanged');
        } else {
            send(inst, 'SendFeatureEditModeChanged', mode);
        }
        if (mode === 'direct_select') {
            send(inst, 'SendFeatureEditModeEntered');
        }
    }
}

function select(inst, featureId, { notify }) {
    const draw = inst.draw;
    if (draw.selectedId === featureId) {
        return;
    }
    draw.selectedId = featureId;
    renderDraw(inst);
    const feature = draw.features.get(featureId);
    // Only a selected feature is reported: clearing the selection is seen through the mode.
    if (notify && feature) {
        send(inst, 'SendFeatureSelectionChanged', cleanFeature(feature));
    }
}

// Ends a drawing: a drawing with enough vertices becomes a feature (reported created), any other
// is dropped (reported canceled).
function finishDrawing(inst, keep) {
    const draw = inst.draw;
    const isPolygon = draw.mode === 'draw_polygon';
    const points = draw.points;
    if (keep && points.length >= (isPolygon ? 3 : 2)) {
        const feature = {
            type: 'Feature',
            id: newId(),
            properties: {},
            geometry: isPolygon
                ? { type: 'Polygon', coordinates: [[...points, points[0]]] }
                : { type: 'LineString', coordinates: [...points] }
        };
        draw.features.set(feature.id, feature);
        send(inst, 'SendFeatureCreated', cleanFeature(feature));
        setMode(inst, 'simple_select', { notify: true });
        select(inst, feature.id, { notify: true });
    } else {
        if (!inst.isOld) {
            send(inst, 'SendFeatureCreateCanceled');
        }
        setMode(inst, 'simple_select', { notify: true });
    }
}

function startKeyboard(inst) {
    if (inst.draw.keyListener) {
        return;
    }
    inst.draw.keyListener = (e) => {
        if (!isDrawing(inst)) {
            return;
        }
        if (e.key === 'Enter') {
            e.preventDefault();
            finishDrawing(inst, true);
        } else if (e.key === 'Escape') {
            e.preventDefault();
            finishDrawing(inst, false);
        }
    };
    document.addEventListener('keydown', inst.draw.keyListener);
}

function stopKeyboard(inst) {
    if (inst.draw.keyListener) {
        document.removeEventListener('keydown', inst.draw.keyListener);
        inst.draw.keyListener = null;
    }
}

function pixelDistance(map, a, b) {
    const pa = map.project(a);
    const pb = map.project(b);
    return Math.hypot(pa.x - pb.x, pa.y - pb.y);
}

function drawFeatureAt(inst, point) {
    const box = [[point.x - 4, point.y - 4], [point.x + 4, point.y + 4]];
    const hit = inst.map.queryRenderedFeatures(box, { layers: [drawVertexLayer, drawMidpointLayer, drawLineLayer, drawFillLayer] });
    if (hit.some((f) => f.layer.id === drawVertexLayer || f.layer.id === drawMidpointLayer)) {
        return inst.draw.selectedId;
    }
    const shape = hit.find((f) => f.properties.__drawId !== undefined);
    return shape ? String(shape.properties.__drawId) : null;
}

function addDrawHandlers(inst) {
    const map = inst.map;
    const draw = inst.draw;

    map.on('click', (e) => {
        if (isDrawing(inst)) {
            const point = [e.lngLat.lng, e.lngLat.lat];
            const points = draw.points;
            const last = points[points.length - 1];
            const first = points[0];
            if (last && pixelDistance(map, last, point) <= snapDistancePx) {
                // Clicking the last vertex again finishes, once there are enough vertices.
                if (points.length >= (draw.mode === 'draw_polygon' ? 3 : 2)) {
                    finishDrawing(inst, true);
                }
            } else if (draw.mode === 'draw_polygon' && points.length >= 3 && pixelDistance(map, first, point) <= snapDistancePx) {
                finishDrawing(inst, true);
            } else {
                points.push(point);
                renderDraw(inst);
            }
            return;
        }
        if (draw.drag) {
            return;
        }
        const featureId = drawFeatureAt(inst, e.point);
        if (featureId === null) {
            if (draw.selectedId !== null || draw.mode !== 'simple_select') {
                draw.selectedId = null;
                setMode(inst, 'simple_select', { notify: true });
            }
        } else if (featureId === draw.selectedId) {
            if (draw.mode === 'simple_select') {
                setMode(inst, 'direct_select', { notify: true });
            }
        } else {
            if (draw.mode === 'direct_select') {
                setMode(inst, 'simple_select', { notify: true });
            }
            select(inst, featureId, { notify: true });
        }
    });

    map.on('mousemove', (e) => {
        if (isDrawing(inst)) {
            draw.pointer = [e.lngLat.lng, e.lngLat.lat];
            renderDraw(inst);
        } else if (draw.drag) {
            moveDraggedVertex(inst, e.lngLat);
        }
    });
    map.on('touchmove', (e) => {
        if (draw.drag) {
            e.preventDefault();
            moveDraggedVertex(inst, e.lngLat);
        }
    });

    const startDrag = (e) => {
        if (draw.mode !== 'direct_select' || !e.features?.length) {
            return;
        }
        const handle = e.features[0].properties;
        const feature = draw.features.get(draw.selectedId);
        if (!feature) {
            return;
        }
        const path = handle.path === '' ? [] : String(handle.path).split('.').map(Number);
        const list = listAt(feature.geometry, path);
        if (!list) {
            return;
        }
        e.preventDefault();
        let index = Number(handle.index);
        if (handle.handle === 'midpoint') {
            list.coordinates.splice(index, 0, [e.lngLat.lng, e.lngLat.lat]);
        }
        // Preventing the default of the press keeps the map from panning while the vertex moves.
        draw.drag = { path, index, moved: handle.handle === 'midpoint' };
        const end = () => {
            const moved = draw.drag?.moved;
            // The click that follows the release is not a selection change.
            setTimeout(() => { draw.drag = null; }, 0);
            // A vertex pressed and released without moving is deleted, while enough are left.
            if (moved || (handle.handle === 'vertex' && removeVertex(list, index))) {
                renderDraw(inst);
                send(inst, 'SendFeatureUpdated', cleanFeature(feature));
            }
        };
        map.once(e.type === 'touchstart' ? 'touchend' : 'mouseup', end);
        renderDraw(inst);
    };
    map.on('mousedown', drawVertexLayer, startDrag);
    map.on('mousedown', drawMidpointLayer, startDrag);
    map.on('touchstart', drawVertexLayer, startDrag);
    map.on('touchstart', drawMidpointLayer, startDrag);
    map.on('mouseenter', drawVertexLayer, () => { map.getCanvas().style.cursor = 'move'; });
    map.on('mouseleave', drawVertexLayer, () => { map.getCanvas().style.cursor = isDrawing(inst) ? 'crosshair' : ''; });
}

// Removes the vertex at index unless the ring would keep fewer than three, or the line fewer
// than two; true when it was removed.
function removeVertex(list, index) {
    const count = list.ring ? list.coordinates.length - 1 : list.coordinates.length;
    if (count - 1 < (list.ring ? 3 : 2)) {
        return false;
    }
    list.coordinates.splice(index, 1);
    // A ring's first and last coordinates are the same point.
    if (list.ring && index === 0) {
        list.coordinates[list.coordinates.length - 1] = list.coordinates[0];
    }
    return true;
}

function moveDraggedVertex(inst, lngLat) {
    const draw = inst.draw;
    const feature = draw.features.get(draw.selectedId);
    const list = feature && listAt(feature.geometry, draw.drag.path);
    if (!list) {
        return;
    }
    const point = [lngLat.lng, lngLat.lat];
    list.coordinates[draw.drag.index] = point;
    // A ring's first and last coordinates are the same point.
    if (list.ring && draw.drag.index === 0) {
        list.coordinates[list.coordinates.length - 1] = point;
    }
    draw.drag.moved = true;
    renderDraw(inst);
}

async function drawing(instanceId) {
    const inst = instance(instanceId);
    if (!inst) {
        return null;
    }
    await inst.ready;
    return inst;
}

export async function startDrawingPolygon(instanceId) {
    const inst = await drawing(instanceId);
    if (!inst) {
        return;
    }
    inst.draw.selectedId = null;
    inst.draw.points = [];
    setMode(inst, 'draw_polygon', { notify: false });
}

export async function startDrawingLine(instanceId) {
    const inst = await drawing(instanceId);
    if (!inst) {
        return;
    }
    inst.draw.selectedId = null;
    inst.draw.points = [];
    setMode(inst, 'draw_line_string', { notify: false });
}

// Finishes a drawing in progress (or drops it if it is too short) and leaves vertex editing.
export async function stopDrawing(instanceId) {
    const inst = await drawing(instanceId);
    if (!inst) {
        return;
    }
    if (isDrawing(inst)) {
        finishDrawing(inst, true);
    } else if (inst.draw.mode === 'direct_select') {
        setMode(inst, 'simple_select', { notify: true });
    }
}

export async function deselectAll(instanceId) {
    const inst = await drawing(instanceId);
    if (!inst) {
        return;
    }
    inst.draw.selectedId = null;
    if (inst.draw.mode === 'direct_select') {
        setMode(inst, 'simple_select', { notify: false });
    } else {
        renderDraw(inst);
    }
}

export async function addFeature(instanceId, featureJson) {
    const inst = await drawing(instanceId);
    if (!inst) {
        return;
    }
    const feature = JSON.parse(featureJson);
    feature.id ??= newId();
    feature.properties ??= {};
    inst.draw.features.set(String(feature.id), { ...feature, id: String(feature.id) });
    renderDraw(inst);
}

export async function editFeature(instanceId, featureId) {
    const inst = await drawing(instanceId);
    if (!inst || !inst.draw.features.has(String(featureId))) {
        return;
    }
    inst.draw.selectedId = String(featureId);
    setMode(inst, 'direct_select', { notify: false });
}

export async function selectFeature(instanceId, featureId) {
    const inst = await drawing(instanceId);
    if (!inst || !inst.draw.features.has(String(featureId))) {
        return;
    }
    inst.draw.selectedId = String(featureId);
    setMode(inst, 'simple_select', { notify: false });
}

export async function removeFeature(instanceId, featureId) {
    const inst = await drawing(instanceId);
    if (!inst) {
        return;
    }
    inst.draw.features.delete(String(featureId));
    if (inst.draw.selectedId === String(featureId)) {
        inst.draw.selectedId = null;
        if (inst.draw.mode === 'direct_select') {
            setMode(inst, 'simple_select', { notify: false });
            return;
        }
    }
    renderDraw(inst);
}

// Removes every editable feature, and a drawing in progress with them.
export async function removeAllFeatures(instanceId) {
    const inst = await drawing(instanceId);
    if (!inst) {
        return;
    }
    inst.draw.features.clear();
    inst.draw.selectedId = null;
    setMode(inst, 'simple_select', { notify: false });
}

export async function setFeatureProperty(instanceId, featureId, property, value) {
    const inst = await drawing(instanceId);
    const feature = inst?.draw.features.get(String(featureId));
    if (!feature) {
        return;
    }
    feature.properties = { ...(feature.properties ?? {}), [property]: value };
    renderDraw(inst);
}
