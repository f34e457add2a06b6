// Client side of QGridCounter: writes the grid's selected count into the label's text format
// ("{0} selected") and follows the grid's selection.
Type.registerNamespace('Brironor');

Brironor.QGridCounter = function(element) {
    Brironor.QGridCounter.initializeBase(this, [element]);
    this._grid = null; this._text = '{0}'; this._count = 0; this._handler = null;
};
Brironor.QGridCounter.prototype = {
    initialize: function() {
        Brironor.QGridCounter.callBaseMethod(this, 'initialize');
        if (this._grid) {
            this._handler = Function.createDelegate(this, function(grid) { this._count = grid.get_selectedCount(); this._show(); });
            this._grid.add_selectionChanged(this._handler);
        }
        this._show();
    },
    dispose: function() {
        if (this._grid && this._handler) this._grid.remove_selectionChanged(this._handler);
        Brironor.QGridCounter.callBaseMethod(this, 'dispose');
    },
    _show: function() { this.get_element().innerHTML = String.format(this._text, this._count).replace(/</g, '&lt;'); },
    get_grid: function() { return this._grid; }, set_grid: function(v) { this._grid = v; },
    get_text: function() { return this._text; }, set_text: function(v) { this._text = v; },
    get_count: function() { return this._count; }, set_count: function(v) { this._count = v; }
};
Brironor.QGridCounter.registerClass('Brironor.QGridCounter', Sys.UI.Control);
