// Client side of NoteBoxExtender: the note box shows while the target text box has the focus.
Type.registerNamespace('Extenders');

Extenders.NoteBoxBehavior = function(element) {
    Extenders.NoteBoxBehavior.initializeBase(this, [element]);
    this._targetTextBoxId = null; this._boxId = null;
};
Extenders.NoteBoxBehavior.prototype = {
    initialize: function() {
        Extenders.NoteBoxBehavior.callBaseMethod(this, 'initialize');
        var box = $get(this._boxId), text = $get(this._targetTextBoxId);
        if (!box || !text) return;
        box.style.display = 'none';
        $addHandler(text, 'focus', function() { box.style.display = ''; });
        $addHandler(text, 'blur', function() { box.style.display = 'none'; });
    },
    get_targetTextBoxId: function() { return this._targetTextBoxId; }, set_targetTextBoxId: function(v) { this._targetTextBoxId = v; },
    get_boxId: function() { return this._boxId; }, set_boxId: function(v) { this._boxId = v; }
};
Extenders.NoteBoxBehavior.registerClass('Extenders.NoteBoxBehavior', Sys.UI.Behavior);
if (typeof(Sys) !== 'undefined') Sys.Application.notifyScriptLoaded();
