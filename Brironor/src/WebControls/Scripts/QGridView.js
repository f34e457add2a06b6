// Client side of QGridView: row selection (click) and highlighting (check boxes), kept in the
// hidden client-state field as  ["key",...]|"selectedKey"  for the server to read back.
Type.registerNamespace('Brironor');

Brironor.QGridView = function(element) {
    Brironor.QGridView.initializeBase(this, [element]);
    this._rowCssClass = ''; this._highlightedRowCssClass = ''; this._selectedRowCssClass = '';
    this._complexRowCssClass = ''; this._clientStateField = null; this._postbackRef = null;
    this._selectable = true; this._clientSideSelectionOnly = false; this._hasSelectionColumn = true;
    this._highlighted = []; this._selected = null;
};
Brironor.QGridView.prototype = {
    initialize: function() {
        Brironor.QGridView.callBaseMethod(this, 'initialize');
        var state = this._clientStateField ? this._clientStateField.value : '';
        if (state) {
            var parts = state.split('|');
            this._highlighted = Sys.Serialization.JavaScriptSerializer.deserialize(parts[0]) || [];
            this._selected = Sys.Serialization.JavaScriptSerializer.deserialize(parts[1]);
            for (var i = 0; i < this._highlighted.length; i++) this._highlighted[i] = String(this._highlighted[i]);
            if (this._selected !== null && this._selected !== undefined) this._selected = String(this._selected);
        }
    },
    _rows: function() {
        var result = [], rows = this.get_element().getElementsByTagName('tr');
        for (var i = 0; i < rows.length; i++) if (rows[i].getAttribute('dataKey') !== null) result.push(rows[i]);
        return result;
    },
    _indexOf: function(key) {
        for (var i = 0; i < this._highlighted.length; i++) if (this._highlighted[i] === key) return i;
        return -1;
    },
    _paint: function(row) {
        var key = row.getAttribute('dataKey'), sel = key === this._selected, hl = this._indexOf(key) >= 0;
        var extra = sel && hl ? this._complexRowCssClass : sel ? this._selectedRowCssClass : hl ? this._highlightedRowCssClass : '';
        row.className = this._rowCssClass + (extra ? (this._rowCssClass ? ' ' : '') + extra : '');
    },
    _save: function() {
        var s = Sys.Serialization.JavaScriptSerializer;
        if (this._clientStateField) this._clientStateField.value = s.serialize(this._highlighted) + '|' + s.serialize(this._selected);
        var h = this.get_events().getHandler('selectionChanged');
        if (h) h(this, Sys.EventArgs.Empty);
    },
    get_selectedCount: function() {
        var n = this._highlighted.length;
        if (this._selected !== null && this._selected !== undefined && this._indexOf(this._selected) < 0) n++;
        return n;
    },
    highlightRow: function(row) {
        var key = row.getAttribute('dataKey'), i = this._indexOf(key);
        if (i >= 0) this._highlighted.splice(i, 1); else this._highlighted.push(key);
        this._paint(row); this._save();
    },
    highlightAll: function(checkBox) {
        var rows = this._rows();
        this._highlighted = [];
        for (var i = 0; i < rows.length; i++) {
            if (checkBox.checked) this._highlighted.push(rows[i].getAttribute('dataKey'));
            var cb = rows[i].getElementsByTagName('input')[0];
            if (this._hasSelectionColumn && cb) cb.checked = checkBox.checked;
            this._paint(rows[i]);
        }
        this._save();
    },
    clickRow: function(row) {
        if (!this._selectable) return;
        this._selected = row.getAttribute('dataKey');
        var rows = this._rows();
        for (var i = 0; i < rows.length; i++) this._paint(rows[i]);
        this._save();
        if (!this._clientSideSelectionOnly && this._postbackRef)
            eval(this._postbackRef.replace('{0}', 'Select$' + row.getAttribute('rowIndex')));
    },
    add_selectionChanged: function(h) { this.get_events().addHandler('selectionChanged', h); },
    remove_selectionChanged: function(h) { this.get_events().removeHandler('selectionChanged', h); },
    get_rowCssClass: function() { return this._rowCssClass; }, set_rowCssClass: function(v) { this._rowCssClass = v || ''; },
    get_highlightedRowCssClass: function() { return this._highlightedRowCssClass; }, set_highlightedRowCssClass: function(v) { this._highlightedRowCssClass = v; },
    get_selectedRowCssClass: function() { return this._selectedRowCssClass; }, set_selectedRowCssClass: function(v) { this._selectedRowCssClass = v; },
    get_complexRowCssClass: function() { return this._complexRowCssClass; }, set_complexRowCssClass: function(v) { this._complexRowCssClass = v; },
    get_clientStateField: function() { return this._clientStateField; }, set_clientStateField: function(v) { this._clientStateField = v; },
    get_postbackRef: function() { return this._postbackRef; }, set_postbackRef: function(v) { this._postbackRef = v; },
    get_selectable: function() { return this._selectable; }, set_selectable: function(v) { this._selectable = v; },
    get_clientSideSelectionOnly: function() { return this._clientSideSelectionOnly; }, set_clientSideSelectionOnly: function(v) { this._clientSideSelectionOnly = v; },
    get_hasSelectionColumn: function() { return this._hasSelectionColumn; }, set_hasSelectionColumn: function(v) { this._hasSelectionColumn = v; }
};
Brironor.QGridView.registerClass('Brironor.QGridView', Sys.UI.Control);
