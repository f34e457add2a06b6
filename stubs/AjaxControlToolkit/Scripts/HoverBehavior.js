// Stand-in for AjaxControlToolkit (not served): puts a css class on an element while the mouse
// is over it and raises hover/unhover.
Type.registerNamespace('AjaxControlToolkit');

AjaxControlToolkit.HoverBehavior = function(element) {
    AjaxControlToolkit.HoverBehavior.initializeBase(this, [element]);
    this._hoverCssClass = null;
    this._overHandler = null;
    this._outHandler = null;
};
AjaxControlToolkit.HoverBehavior.prototype = {
    initialize: function() {
        AjaxControlToolkit.HoverBehavior.callBaseMethod(this, 'initialize');
        this._overHandler = Function.createDelegate(this, this._onOver);
        this._outHandler = Function.createDelegate(this, this._onOut);
        $addHandler(this.get_element(), 'mouseover', this._overHandler);
        $addHandler(this.get_element(), 'mouseout', this._outHandler);
    },
    dispose: function() {
        if (this._overHandler) {
            $removeHandler(this.get_element(), 'mouseover', this._overHandler);
            $removeHandler(this.get_element(), 'mouseout', this._outHandler);
            this._overHandler = this._outHandler = null;
        }
        AjaxControlToolkit.HoverBehavior.callBaseMethod(this, 'dispose');
    },
    _onOver: function() {
        AjaxControlToolkit.setCssClass(this.get_element(), this._hoverCssClass, true);
        var h = this.get_events().getHandler('hover'); if (h) h(this, Sys.EventArgs.Empty);
    },
    _onOut: function() {
        AjaxControlToolkit.setCssClass(this.get_element(), this._hoverCssClass, false);
        var h = this.get_events().getHandler('unhover'); if (h) h(this, Sys.EventArgs.Empty);
    },
    get_hoverCssClass: function() { return this._hoverCssClass; },
    set_hoverCssClass: function(v) { this._hoverCssClass = v; },
    add_hover: function(h) { this.get_events().addHandler('hover', h); },
    remove_hover: function(h) { this.get_events().removeHandler('hover', h); },
    add_unhover: function(h) { this.get_events().addHandler('unhover', h); },
    remove_unhover: function(h) { this.get_events().removeHandler('unhover', h); }
};
AjaxControlToolkit.HoverBehavior.registerClass('AjaxControlToolkit.HoverBehavior', AjaxControlToolkit.BehaviorBase);
