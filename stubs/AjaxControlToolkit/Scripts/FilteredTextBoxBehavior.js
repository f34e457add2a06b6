// Stand-in for AjaxControlToolkit (not served): drops every typed or pasted character of the
// target text box that is not in validChars.
Type.registerNamespace('AjaxControlToolkit');

AjaxControlToolkit.FilteredTextBoxBehavior = function(element) {
    AjaxControlToolkit.FilteredTextBoxBehavior.initializeBase(this, [element]);
    this._validChars = '';
    this._filterType = 'Custom';
    this._keyHandler = null;
    this._changeHandler = null;
};
AjaxControlToolkit.FilteredTextBoxBehavior.prototype = {
    initialize: function() {
        AjaxControlToolkit.FilteredTextBoxBehavior.callBaseMethod(this, 'initialize');
        this._keyHandler = Function.createDelegate(this, this._onKeyPress);
        this._changeHandler = Function.createDelegate(this, this._onChange);
        $addHandler(this.get_element(), 'keypress', this._keyHandler);
        $addHandler(this.get_element(), 'change', this._changeHandler);
    },
    dispose: function() {
        if (this._keyHandler) {
            $removeHandler(this.get_element(), 'keypress', this._keyHandler);
            $removeHandler(this.get_element(), 'change', this._changeHandler);
            this._keyHandler = this._changeHandler = null;
        }
        AjaxControlToolkit.FilteredTextBoxBehavior.callBaseMethod(this, 'dispose');
    },
    _isValid: function(ch) { return this._validChars.indexOf(ch) >= 0; },
    _onKeyPress: function(e) {
        var raw = e.rawEvent;
        if (raw.ctrlKey || raw.altKey || raw.metaKey) return;
        var code = raw.charCode !== undefined ? raw.charCode : raw.keyCode;
        if (!code || code < 32) return;
        if (!this._isValid(String.fromCharCode(code))) e.preventDefault();
    },
    _onChange: function() {
        var el = this.get_element(), text = el.value, kept = '';
        for (var i = 0; i < text.length; i++) if (this._isValid(text.charAt(i))) kept += text.charAt(i);
        if (kept !== text) el.value = kept;
    },
    get_validChars: function() { return this._validChars; },
    set_validChars: function(v) { this._validChars = v; },
    get_filterType: function() { return this._filterType; },
    set_filterType: function(v) { this._filterType = v; }
};
AjaxControlToolkit.FilteredTextBoxBehavior.registerClass('AjaxControlToolkit.FilteredTextBoxBehavior', AjaxControlToolkit.BehaviorBase);
