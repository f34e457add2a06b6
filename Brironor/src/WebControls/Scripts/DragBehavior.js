// Client side of DragExtender: dragging the target (a splitter bar) up or down moves height from
// the lower panel to the upper one; Height, when set, is the upper panel's starting height.
DragBehavior = function(element) {
    DragBehavior.initializeBase(this, [element]);
    this._upperPanelID = ''; this._lowerPanelID = ''; this._height = 0; this._startY = null; this._move = null; this._up = null;
};
DragBehavior.prototype = {
    initialize: function() {
        DragBehavior.callBaseMethod(this, 'initialize');
        var upper = $get(this._upperPanelID);
        if (upper && this._height) upper.style.height = this._height + 'px';
        this.get_element().style.cursor = 'row-resize';
        $addHandler(this.get_element(), 'mousedown', Function.createDelegate(this, this._onDown));
        this._move = Function.createDelegate(this, this._onMove);
        this._up = Function.createDelegate(this, this._onUp);
    },
    dispose: function() {
        $clearHandlers(this.get_element());
        DragBehavior.callBaseMethod(this, 'dispose');
    },
    _onDown: function(e) {
        this._startY = e.clientY;
        $addHandler(document, 'mousemove', this._move);
        $addHandler(document, 'mouseup', this._up);
        e.preventDefault();
    },
    _onMove: function(e) {
        var dy = e.clientY - this._startY, upper = $get(this._upperPanelID), lower = $get(this._lowerPanelID);
        if (upper) upper.style.height = Math.max(0, upper.offsetHeight + dy) + 'px';
        if (lower) lower.style.height = Math.max(0, lower.offsetHeight - dy) + 'px';
        this._startY = e.clientY;
    },
    _onUp: function() {
        $removeHandler(document, 'mousemove', this._move);
        $removeHandler(document, 'mouseup', this._up);
    },
    get_UpperPanelID: function() { return this._upperPanelID; }, set_UpperPanelID: function(v) { this._upperPanelID = v; },
    get_LowerPanelID: function() { return this._lowerPanelID; }, set_LowerPanelID: function(v) { this._lowerPanelID = v; },
    get_Height: function() { return this._height; }, set_Height: function(v) { this._height = v; }
};
DragBehavior.registerClass('DragBehavior', AjaxControlToolkit.BehaviorBase);
