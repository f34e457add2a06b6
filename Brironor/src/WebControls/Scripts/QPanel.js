// Client side of QPanel: Enter pressed inside the panel (outside a text area) clicks the panel's
// default button instead of submitting the form.
function FireDefaultButton(e, buttonId) {
    var evt = e || window.event, src = evt.target || evt.srcElement;
    if (evt.keyCode !== 13 || (src && src.tagName && src.tagName.toLowerCase() === 'textarea')) return true;
    var button = document.getElementById(buttonId);
    if (!button) return true;
    if (button.click) button.click(); else if (button.href) eval(unescape(button.href.replace(/^javascript:/, '')));
    evt.cancelBubble = true;
    if (evt.stopPropagation) evt.stopPropagation();
    if (evt.preventDefault) evt.preventDefault();
    return false;
}
if (typeof(Sys) !== 'undefined') Sys.Application.notifyScriptLoaded();
