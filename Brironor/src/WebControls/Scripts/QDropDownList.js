// Client side of QDropDownList: clicking the box opens the popup list under it (or first posts
// back "DropDownOpen" to have it filled); choosing an item posts its index back.
Type.registerNamespace('Brironor');

Brironor.QDropDownList = function(element) {
    Brironor.QDropDownList.initializeBase(this, [element]);
    this._popupList = null; this._listCssClass = ''; this._itemCssClass = ''; this._highlightedItemCssClass = '';
    this._subItemCssClass = ''; this._highlightedSubItemCssClass = ''; this._populateOnDemand = false;
    this._afterPopulating = false; this._postbackRef = null; this._docClick = null;
};
Brironor.QDropDownList.prototype = {
    initialize: function() {
        Brironor.QDropDownList.callBaseMethod(this, 'initialize');
        var list = this._popupList;
        list.style.display = 'none';
        list.style.position = 'absolute';
        $addHandler(this.get_element(), 'click', Function.createDelegate(this, this._onBoxClick));
        $addHandler(list, 'click', Function.createDelegate(this, this._onItemClick));
        $addHandler(list, 'mouseover', Function.createDelegate(this, function(e) { this._hover(e.target, true); }));
        $addHandler(list, 'mouseout', Function.createDelegate(this, function(e) { this._hover(e.target, false); }));
        this._docClick = Function.createDelegate(this, function() { this.close(); });
        $addHandler(document, 'click', this._docClick);
        if (this._afterPopulating) this.open();
    },
    dispose: function() {
        if (this._docClick) $removeHandler(document, 'click', this._docClick);
        $clearHandlers(this.get_element());
        if (this._popupList) $clearHandlers(this._popupList);
        Brironor.QDropDownList.callBaseMethod(this, 'dispose');
    },
    _isChoice: function(li) { return li && li.tagName === 'LI' && (li.className === this._itemCssClass || li.className === this._subItemCssClass || li.className.indexOf(this._highlightedItemCssClass) === 0); },
    _hover: function(li, on) {
        if (!li || li.tagName !== 'LI') return;
        var sub = li.getAttribute('subItem') !== null;
        var normal = sub ? this._subItemCssClass : this._itemCssClass, hl = sub ? this._highlightedSubItemCssClass : this._highlightedItemCssClass;
        if (li.className === normal || li.className === hl) li.className = on ? hl : normal;
    },
    _postBack: function(arg) { if (this._postbackRef) eval(this._postbackRef.replace('{0}', arg)); },
    _onBoxClick: function(e) {
        e.stopPropagation();
        if (this._popupList.style.display !== 'none') { this.close(); return; }
        if (this._populateOnDemand && this._popupList.getElementsByTagName('li').length === 0) this._postBack('DropDownOpen');
        else this.open();
    },
    _onItemClick: function(e) {
        e.stopPropagation();
        var li = e.target;
        while (li && li.tagName !== 'LI') li = li.parentNode;
        if (!li || li.className === '' && li.getAttribute('value') === null) return;
        var sub = li.getAttribute('subItem') !== null;
        var ok = [this._itemCssClass, this._subItemCssClass, this._highlightedItemCssClass, this._highlightedSubItemCssClass];
        for (var i = 0; i < ok.length; i++) if (li.className === ok[i]) { this.close(); this._postBack(li.getAttribute('value')); return; }
    },
    open: function() {
        var box = this.get_element(), b = Sys.UI.DomElement.getBounds(box);
        this._popupList.style.left = b.x + 'px';
        this._popupList.style.top = (b.y + b.height) + 'px';
        this._popupList.style.minWidth = b.width + 'px';
        this._popupList.style.display = '';
    },
    close: function() { if (this._popupList) this._popupList.style.display = 'none'; },
    get_popupList: function() { return this._popupList; }, set_popupList: function(v) { this._popupList = v; },
    get_listCssClass: function() { return this._listCssClass; }, set_listCssClass: function(v) { this._listCssClass = v; },
    get_itemCssClass: function() { return this._itemCssClass; }, set_itemCssClass: function(v) { this._itemCssClass = v; },
    get_highlightedItemCssClass: function() { return this._highlightedItemCssClass; }, set_highlightedItemCssClass: function(v) { this._highlightedItemCssClass = v; },
    get_subItemCssClass: function() { return this._subItemCssClass; }, set_subItemCssClass: function(v) { this._subItemCssClass = v; },
    get_highlightedSubItemCssClass: function() { return this._highlightedSubItemCssClass; }, set_highlightedSubItemCssClass: function(v) { this._highlightedSubItemCssClass = v; },
    get_populateOnDemand: function() { return this._populateOnDemand; }, set_populateOnDemand: function(v) { this._populateOnDemand = v; },
    get_afterPopulating: function() { return this._afterPopulating; }, set_afterPopulating: function(v) { this._afterPopulating = v; },
    get_postbackRef: function() { return this._postbackRef; }, set_postbackRef: function(v) { this._postbackRef = v; }
};
Brironor.QDropDownList.registerClass('Brironor.QDropDownList', Sys.UI.Control);
