// Stand-in for AjaxControlToolkit (not served): shows the popup control as a modal dialog over a
// background; Show and Hide on the server decide whether it is open when the page loads.
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    /// <summary>
    /// Only PopupControlID and BackgroundCssClass are kept here; the toolkit's extender also has
    /// OkControlID, CancelControlID, DropShadow and more.
    /// </summary>
    [RequiredScript(typeof(CommonToolkitScripts))]
    [ClientScriptResource("AjaxControlToolkit.ModalPopupBehavior", "AjaxControlToolkit.ModalPopup.ModalPopupBehavior.js")]
    [TargetControlType(typeof(Control))]
    public class ModalPopupExtender : ExtenderControlBase
    {
        [ExtenderControlProperty]
        [IDReferenceProperty(typeof(WebControl))]
        [ClientPropertyName("popupControlID")]
        [DefaultValue("")]
        public string PopupControlID
        {
            get { return GetPropertyValue("PopupControlID", ""); }
            set { SetPropertyValue("PopupControlID", value); }
        }

        [ExtenderControlProperty]
        [ClientPropertyName("backgroundCssClass")]
        [DefaultValue("")]
        public string BackgroundCssClass
        {
            get { return GetPropertyValue("BackgroundCssClass", ""); }
            set { SetPropertyValue("BackgroundCssClass", value); }
        }

        public void Show()
        {
            SetPropertyValue("Shown", true);
        }

        public void Hide()
        {
            SetPropertyValue("Shown", false);
        }

        protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
        {
            foreach (ScriptDescriptor d in base.GetScriptDescriptors(targetControl))
            {
                ((ScriptBehaviorDescriptor)d).AddProperty("shown", GetPropertyValue("Shown", false));
                yield return d;
            }
        }
    }
}
