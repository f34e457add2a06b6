// Client side of DefaultButtonExtender: Enter in the target control clicks the default button.
Type.registerNamespace('Brironor');

Brironor.DefaultButtonBehavior = function(element) {
    Brironor.DefaultButtonBehavior.initializeBase(this, [element]);
    this._defaultButton = null; this._handler = null;
};
Brironor.DefaultButtonBehavior.prototype = {
    initialize: function() {
        Brironor.DefaultButtonBehavior.callBaseMethod(this, 'initialize');
        this._handler = Function.createDelegate(this, this._onKeyPress);
        $addHandler(this.get_element(), 'keypress', this._handler);
    },
    dispose: function() {
        if (this._handler) { $removeHandler(this.get_element(), 'keypress', this._handler); this._handler = null; }
        Brironor.DefaultButtonBehavior.callBaseMethod(this, 'dispose');
    },
    _onKeyPress: function(e) {
        if (e.keyCode !== 13 || !this._defaultButton || (e.target && e.target.tagName === 'TEXTAREA')) return;
        e.preventDefault(); e.stopPropagation();
        this._defaultButton.click();
    },
    get_defaultButton: function() { return this._defaultButton; },
    set_defaultButton: function(v) { this._defaultButton = v; }
};
Brironor.DefaultButtonBehavior.registerClass('Brironor.DefaultButtonBehavior', AjaxControlToolkit.BehaviorBase);
