/*
 * A Panel that, when DefaultButton is set, renders an onkeypress handler that passes the button's
 * client ID to FireDefaultButton. It registers with the page's ScriptManager so that the embedded
 * QPanel.js script is referenced.
 */
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Collections.Generic;
using System;
namespace Brironor.WebControls
{
    public class QPanel : Panel, IScriptControl
    {
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(DefaultButton))
                writer.AddAttribute("onkeypress", string.Format("FireDefaultButton(event, '{0}')", FindControl(DefaultButton).ClientID));
            
            base.AddAttributesToRender (writer);
        }
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
           
            // The result of GetCurrent is used directly, so the page must have a ScriptManager.
            ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
        }

        #region IScriptControl Members

        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            // The panel supplies no client component, only the script reference.
            return new ScriptDescriptor[0];
        }

        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            return new[] {new ScriptReference("Brironor.WebControls.QPanel.js", "Brironor.WebControls")};
        }

        #endregion
    }
}
