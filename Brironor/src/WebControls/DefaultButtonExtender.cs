/*
 * Server-side AJAX Control Toolkit extender that attaches the embedded DefaultButtonBehavior.js
 * script to any control and passes it a default button. The assembly attribute exposes the script
 * as a web resource, registered under the client type Brironor.DefaultButtonBehavior after the
 * toolkit's common scripts.
 */
using AjaxControlToolkit;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

[assembly: WebResource("Brironor.WebControls.DefaultButtonBehavior.js", "text/javascript")]

namespace Brironor.WebControls
{
    [RequiredScript(typeof(CommonToolkitScripts))]
    [ClientScriptResource("Brironor.DefaultButtonBehavior", "Brironor.WebControls.DefaultButtonBehavior.js")]
    [TargetControlType(typeof(Control))]
    public class DefaultButtonExtender : ExtenderControlBase
    {
        /// <summary>
        /// Required, and treated as an element reference on the client, where it appears as the
        /// property defaultButton.
        /// </summary>
        [ElementReference]
        [ExtenderControlProperty]
        [RequiredProperty]
        [ClientPropertyName("defaultButton")]
        public virtual string DefaultButtonID
        {
            get { return defaultButtonID; }
            set { defaultButtonID = value; }
        }
        private string defaultButtonID;
    }
}
