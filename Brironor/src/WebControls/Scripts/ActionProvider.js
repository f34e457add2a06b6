// Client side of ActionProvider: the actions (name, enabled, available, onClientDo) the toolbar
// items look up by name.
Type.registerNamespace('Brironor');

Brironor.ActionProvider = function(element) {
    Brironor.ActionProvider.initializeBase(this, [element]);
    this._actions = [];
};
Brironor.ActionProvider.prototype = {
    get_actions: function() { return this._actions; },
    set_actions: function(v) { this._actions = v || []; },
    getAction: function(name) {
        for (var i = 0; i < this._actions.length; i++)
            if (this._actions[i].name === name) return this._actions[i];
        return null;
    }
};
Brironor.ActionProvider.registerClass('Brironor.ActionProvider', Sys.UI.Control);
