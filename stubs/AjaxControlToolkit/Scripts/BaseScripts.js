// Stand-in for AjaxControlToolkit (not served): shared base of the toolkit's client scripts.
Type.registerNamespace('AjaxControlToolkit');

AjaxControlToolkit.BehaviorBase = function(element) {
    AjaxControlToolkit.BehaviorBase.initializeBase(this, [element]);
};
AjaxControlToolkit.BehaviorBase.registerClass('AjaxControlToolkit.BehaviorBase', Sys.UI.Behavior);

// Adds or removes one class name in an element's className.
AjaxControlToolkit.setCssClass = function(element, cssClass, on) {
    if (!element || !cssClass) return;
    if (on) Sys.UI.DomElement.addCssClass(element, cssClass);
    else Sys.UI.DomElement.removeCssClass(element, cssClass);
};
