// Client side of FitExtender: sizes the target to fill the browser window (in the given
// direction) from where it stands, less the margins, again on every resize.
Type.registerNamespace('Brironor');

Brironor.FitBehavior = function(element) {
    Brironor.FitBehavior.initializeBase(this, [element]);
    this._direction = 'Both'; this._leftMargin = 0; this._rightMargin = 0; this._topMargin = 0; this._bottomMargin = 0;
    this._resize = null;
};
Brironor.FitBehavior.prototype = {
    initialize: function() {
        Brironor.FitBehavior.callBaseMethod(this, 'initialize');
        this._resize = Function.createDelegate(this, this.fit);
        $addHandler(window, 'resize', this._resize);
        this.fit();
    },
    dispose: function() {
        if (this._resize) { $removeHandler(window, 'resize', this._resize); this._resize = null; }
        Brironor.FitBehavior.callBaseMethod(this, 'dispose');
    },
    fit: function() {
        var el = this.get_element(), w = $common.getClientBounds(), b = Sys.UI.DomElement.getBounds(el);
        if (this._direction !== 'Vertical') el.style.width = Math.max(0, w.width - this._leftMargin - this._rightMargin) + 'px';
        if (this._direction !== 'Horizontal') el.style.height = Math.max(0, w.height - b.y - this._topMargin - this._bottomMargin) + 'px';
        if (this._direction !== 'Vertical') el.style.marginLeft = this._leftMargin + 'px';
    },
    get_Direction: function() { return this._direction; }, set_Direction: function(v) { this._direction = v; },
    get_LeftMargin: function() { return this._leftMargin; }, set_LeftMargin: function(v) { this._leftMargin = v; },
    get_RightMargin: function() { return this._rightMargin; }, set_RightMargin: function(v) { this._rightMargin = v; },
    get_TopMargin: function() { return this._topMargin; }, set_TopMargin: function(v) { this._topMargin = v; },
    get_BottomMargin: function() { return this._bottomMargin; }, set_BottomMargin: function(v) { this._bottomMargin = v; }
};
Brironor.FitBehavior.registerClass('Brironor.FitBehavior', AjaxControlToolkit.BehaviorBase);
