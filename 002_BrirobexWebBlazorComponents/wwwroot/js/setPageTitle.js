// SetPageTitleWrapper: the browser tab's title.
export function setPageTitle(title) {
    document.title = title;
}
