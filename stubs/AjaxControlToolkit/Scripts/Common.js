// Stand-in for AjaxControlToolkit (not served): common client helpers of the extenders.
Type.registerNamespace('AjaxControlToolkit');

AjaxControlToolkit.CommonToolkitScripts = {
    // Size of the browser window's client area.
    getClientBounds: function() {
        var w = window.innerWidth || document.documentElement.clientWidth || document.body.clientWidth;
        var h = window.innerHeight || document.documentElement.clientHeight || document.body.clientHeight;
        return new Sys.UI.Bounds(0, 0, w, h);
    },
    setVisible: function(element, visible) {
        element.style.display = visible ? '' : 'none';
    }
};
$common = AjaxControlToolkit.CommonToolkitScripts;
