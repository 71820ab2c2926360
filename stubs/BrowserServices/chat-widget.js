// Stand-in for the HubSpot chat widget script that ChatBotRefresher imports from its outside
// address (the client's index.html maps that address here), served at
// /browser-services/chat-widget.js. No chat service can be reached: the widget keeps its state in
// window.HubSpotConversations and shows nothing; RefreshChatWidget refreshes it for the new page.
const widget = {
    status: { loaded: true },
    url: location.href,
    refreshes: 0,
    load() {
        widget.status.loaded = true;
    },
    refresh() {
        widget.url = location.href;
        widget.refreshes++;
    },
    remove() {
        widget.status.loaded = false;
    }
};

window.HubSpotConversations = { widget };

export function RefreshChatWidget() {
    window.HubSpotConversations.widget.refresh();
}
