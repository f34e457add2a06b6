// Client side of the toolbar items: each finds its action in the action provider and shows its
// link or image as disabled while the action is disabled.
Type.registerNamespace('Brironor');

Brironor.ToolbarItem = function(element) {
    Brironor.ToolbarItem.initializeBase(this, [element]);
    this._actionName = null;
    this._actionProvider = null;
};
Brironor.ToolbarItem.prototype = {
    initialize: function() {
        Brironor.ToolbarItem.callBaseMethod(this, 'initialize');
        var action = this._actionProvider ? this._actionProvider.getAction(this._actionName) : null;
        if (action && !action.enabled) this.set_enabled(false);
    },
    set_enabled: function(on) {
        var el = this.get_element();
        var links = el.getElementsByTagName('a'), inputs = el.getElementsByTagName('input');
        for (var i = 0; i < links.length; i++) {
            if (on) links[i].removeAttribute('disabled'); else links[i].setAttribute('disabled', 'disabled');
            links[i].onclick = on ? null : function() { return false; };
        }
        for (var j = 0; j < inputs.length; j++) inputs[j].disabled = !on;
        if (on) Sys.UI.DomElement.removeCssClass(el, 'disabled'); else Sys.UI.DomElement.addCssClass(el, 'disabled');
    },
    get_actionName: function() { return this._actionName; },
    set_actionName: function(v) { this._actionName = v; },
    get_actionProvider: function() { return this._actionProvider; },
    set_actionProvider: function(v) { this._actionProvider = v; }
};
Brironor.ToolbarItem.registerClass('Brironor.ToolbarItem', Sys.UI.Control);

Brironor.ToolbarSeparatorItem = function(element) { Brironor.ToolbarSeparatorItem.initializeBase(this, [element]); };
Brironor.ToolbarSeparatorItem.registerClass('Brironor.ToolbarSeparatorItem', Brironor.ToolbarItem);
Brironor.ToolbarTextItem = function(element) { Brironor.ToolbarTextItem.initializeBase(this, [element]); };
Brironor.ToolbarTextItem.registerClass('Brironor.ToolbarTextItem', Brironor.ToolbarItem);
Brironor.ToolbarImageItem = function(element) { Brironor.ToolbarImageItem.initializeBase(this, [element]); };
Brironor.ToolbarImageItem.registerClass('Brironor.ToolbarImageItem', Brironor.ToolbarItem);
