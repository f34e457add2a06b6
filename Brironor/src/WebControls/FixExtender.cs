/*
 * Applies a list of browser-specific style fixers to one target control. The Fixes collection is
 * filled from the inner markup. During CreateChildControls the target is found by TargetControlID
 * and the current request's browser capabilities are read. Then each fixer, in collection order,
 * applies its Fix when its CanFix accepts that control and browser.
 */
using System.Web.UI;
using System.Collections.ObjectModel;
using System.Web.UI.WebControls;
using System.Web;
using System.ComponentModel;
using System.Drawing.Design;

namespace Brironor.WebControls
{
    [ParseChildren(true, "Fixes")]
    [Themeable(true)]
    public class FixExtender : Control
    {
        #region Private members
        private Collection<IFixer> fixes;
        private string targetControlID;
        #endregion

        #region Overrides
        /// <summary>
        /// View state is always off, and any value assigned is ignored.
        /// </summary>
        public override bool EnableViewState 
        {
            get
            {
                return false;
            }
            set
            {
                // do nothing.
            }
        }

        public string TargetControlID
        {
            get { return targetControlID; }
            set { targetControlID = value; }
        }

        [PersistenceMode(PersistenceMode.InnerDefaultProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [MergableProperty(false)]
        public Collection<IFixer> Fixes
        {
            get
            {
                if (fixes == null)
                {
                    fixes = new Collection<IFixer>();
                }
                return fixes;
            }
        }
        #endregion

        #region Overrides of Control
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            // The as-cast gives null when no control has that ID or the control is not a
            // WebControl, and fixers then receive null as the target.
            WebControl target = FindControl(TargetControlID) as WebControl;
            HttpBrowserCapabilities browser = Page.Request.Browser;

            foreach (IFixer fixer in Fixes)
            {
                if (fixer.CanFix(target, browser))
                {
                    fixer.Fix(target, browser);
                }
            }
        }
        #endregion
    }
}
