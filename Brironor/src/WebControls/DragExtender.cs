/*
 * AJAX Control Toolkit extender that attaches the embedded DragBehavior.js script to a WebControl,
 * loading the toolkit's common scripts before its threading scripts. Its three properties are kept
 * in the base class's property storage and passed to the client behavior: the IDs of an upper and
 * a lower Panel, and a height.
 */
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;

[assembly: WebResource("Brironor.WebControls.DragBehavior.js", "text/javascript")]

namespace Brironor.WebControls
{
    [TargetControlType(typeof(WebControl))]
    [RequiredScript(typeof(CommonToolkitScripts), 0)]
    [RequiredScript(typeof(ThreadingScripts), 1)]
    [ClientScriptResource("DragBehavior", "Brironor.WebControls.DragBehavior.js")]
    public class DragExtender : ExtenderControlBase
    {
        [DefaultValue("")]
        [IDReferenceProperty(typeof(Panel))]
        [ExtenderControlProperty]
        public string UpperPanelID
        {
            // Returns an empty string when unset, matching the DefaultValue attribute.
            get { return GetPropertyValue("UpperPanelID", ""); }
            set { SetPropertyValue("UpperPanelID", value); }
        }

        [DefaultValue("")]
        [IDReferenceProperty(typeof(Panel))]
        [ExtenderControlProperty]
        public string LowerPanelID
        {
            get { return GetPropertyValue("LowerPanelID", ""); }
            set { SetPropertyValue("LowerPanelID", value); }
        }

        [DefaultValue(0)]
        [ExtenderControlProperty]
        public int Height
        {
            // Returns 0 when unset, matching the DefaultValue attribute.
            get { return GetPropertyValue("Height", 0); }
            set { SetPropertyValue("Height", value); }
        }
    }
}
