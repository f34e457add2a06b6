// Stand-in for AjaxControlToolkit (not served): shows the popup element centred over a
// background that covers the page; open on load when the server called Show.
Type.registerNamespace('AjaxControlToolkit');

AjaxControlToolkit.ModalPopupBehavior = function(element) {
    AjaxControlToolkit.ModalPopupBehavior.initializeBase(this, [element]);
    this._popupControlID = null;
    this._backgroundCssClass = null;
    this._shown = false;
    this._background = null;
};
AjaxControlToolkit.ModalPopupBehavior.prototype = {
    initialize: function() {
        AjaxControlToolkit.ModalPopupBehavior.callBaseMethod(this, 'initialize');
        this._background = document.createElement('div');
        this._background.style.display = 'none';
        this._background.style.position = 'fixed';
        this._background.style.left = '0px';
        this._background.style.top = '0px';
        this._background.style.width = '100%';
        this._background.style.height = '100%';
        if (this._backgroundCssClass) this._background.className = this._backgroundCssClass;
        document.body.appendChild(this._background);
        if (this._shown) this.show();
    },
    dispose: function() {
        if (this._background && this._background.parentNode) this._background.parentNode.removeChild(this._background);
        this._background = null;
        AjaxControlToolkit.ModalPopupBehavior.callBaseMethod(this, 'dispose');
    },
    show: function() {
        var popup = $get(this._popupControlID);
        if (!popup) return;
        this._background.style.display = '';
        this._background.style.zIndex = 10000;
        popup.style.position = 'fixed';
        popup.style.zIndex = 10001;
        popup.style.display = '';
        var b = $common.getClientBounds();
        popup.style.left = Math.max(0, (b.width - popup.offsetWidth) / 2) + 'px';
        popup.style.top = Math.max(0, (b.height - popup.offsetHeight) / 2) + 'px';
        this._shown = true;
    },
    hide: function() {
        var popup = $get(this._popupControlID);
        if (popup) popup.style.display = 'none';
        if (this._background) this._background.style.display = 'none';
        this._shown = false;
    },
    get_popupControlID: function() { return this._popupControlID; },
    set_popupControlID: function(v) { this._popupControlID = v; },
    get_backgroundCssClass: function() { return this._backgroundCssClass; },
    set_backgroundCssClass: function(v) { this._backgroundCssClass = v; },
    get_shown: function() { return this._shown; },
    set_shown: function(v) { this._shown = v; }
};
AjaxControlToolkit.ModalPopupBehavior.registerClass('AjaxControlToolkit.ModalPopupBehavior', AjaxControlToolkit.BehaviorBase);
