// Stand-in for AjaxControlToolkit (not served): runs a function once after a delay, restarting
// the delay on each new call.
Type.registerNamespace('AjaxControlToolkit');

AjaxControlToolkit.DeferredOperation = function(delay, context, callback) {
    this._delay = delay;
    this._context = context;
    this._callback = callback;
    this._timer = null;
};
AjaxControlToolkit.DeferredOperation.prototype = {
    post: function() {
        var self = this, args = arguments;
        this.cancel();
        this._timer = window.setTimeout(function() { self._timer = null; self._callback.apply(self._context, args); }, this._delay);
    },
    cancel: function() {
        if (this._timer) { window.clearTimeout(this._timer); this._timer = null; }
    }
};
AjaxControlToolkit.DeferredOperation.registerClass('AjaxControlToolkit.DeferredOperation');
