using AjaxControlToolkit;
using System.Web.UI;
using System.ComponentModel;
using System.Drawing.Design;

namespace Brironor.WebControls
{
    /// <summary>
    /// The client behavior "Brironor.FitBehavior" comes from the embedded FitBehavior.js. It needs
    /// the toolkit's common scripts to be loaded first.
    /// </summary>
    [RequiredScript(typeof(CommonToolkitScripts))]
    [ClientScriptResource("Brironor.FitBehavior", "Brironor.WebControls.FitBehavior.js")]
    [TargetControlType(typeof(Control))]
    public class FitExtender : ExtenderControlBase
    {
        [ExtenderControlProperty]
        [DefaultValue(FitDirection.Both)]
        public FitDirection Direction
        {
            // The default given here must stay the same as the DefaultValue attribute, or the
            // designer and the client will not agree on which value is the default.
            get { return GetPropertyValue("Direction", FitDirection.Both); }
            set { SetPropertyValue("Direction", value); }
        }

        /// <summary>
        /// The gap among the left margins of the browser window and the control fitted (fit only).
        /// </summary>
        /// <remarks>
        /// <para>Ignored in shrink.</para>
        /// </remarks>
        [ExtenderControlProperty]
        [DefaultValue(0)]
        public int LeftMargin
        {
            // Margins are plain integers passed to the client behavior. The unit they are measured
            // in is decided by the script.
            get { return GetPropertyValue("LeftMargin", 0); }
            set { SetPropertyValue("LeftMargin", value); }
        }
        /// <summary>
        /// The gap among the right margins of the browser window and the control fitted (fit only).
        /// </summary>
        [ExtenderControlProperty]
        [DefaultValue(0)]
        public int RightMargin
        {
            get { return GetPropertyValue("RightMargin", 0); }
            set { SetPropertyValue("RightMargin", value); }
        }
        /// <summary>
        /// The gap among the bottom margins of the browser window and the control fitted (fit only).
        /// </summary>
        [ExtenderControlProperty]
        [DefaultValue(0)]
        public int BottomMargin
        {
            get { return GetPropertyValue("BottomMargin", 0); }
            set { SetPropertyValue("BottomMargin", value); }
        }
        /// <summary>
        /// The gap among the top margins of the browser window and the control fitted (fit only).
        /// </summary>
        [ExtenderControlProperty]
        [DefaultValue(0)]
        public int TopMargin
        {
            get { return GetPropertyValue("TopMargin", 0); }
            set { SetPropertyValue("TopMargin", value); }
        }
    }
}
