/*
 * Adds two page controls. QSiteMapPath is a breadcrumb that drops the first path separator.
 * QGridCounter is a label tied by GridID to a QGridView: when the grid has rows, it registers
 * itself as an ASP.NET AJAX script control, and the client component receives the grid, the
 * unformatted text and the selected-key count. When the grid has no rows, the label's Text is
 * formatted with "0" on the server. Both PreRender and GetScriptDescriptors find the grid through
 * ControlFinder by ID.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

using AjaxControlToolkit;

namespace Brironor.WebControls
{
    [Designer(typeof(SiteMapPath))]
    public class QSiteMapPath
        : SiteMapPath
    {
        protected override void InitializeItem(SiteMapNodeItem item)
        {
            // Items are numbered across nodes and separators, so index 1 is the first separator.
            // Returning before base.InitializeItem leaves it empty: "A > B > C" renders as "A B >
            // C".
            if ((item.ItemIndex == 1) && (item.ItemType == SiteMapNodeItemType.PathSeparator))
            {
                return;
            }

            base.InitializeItem(item);
        }
    }

    public class QGridCounter
        : Label, IScriptControl
    {
        #region Properties
        public string GridID
        {
            // Kept in ViewState so it survives postbacks.
            get { return ViewState["GridID"] as string; }
            set { ViewState["GridID"] = value; }
        }
        #endregion

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Without a GridID, no script is registered and Text renders unformatted.
            if (string.IsNullOrEmpty(GridID))
            {
                return;
            }

            QGridView grid = new ControlFinder(Page).FindControlByID(GridID) as QGridView;
            if (grid.Rows.Count > 0)
            {
                // Registering makes the ScriptManager call GetScriptDescriptors and
                // GetScriptReferences; a ScriptManager must be on the page.
                ScriptManager sm = ScriptManager.GetCurrent(Page);
                sm.RegisterScriptControl(this);
                sm.RegisterScriptDescriptors(this);
            }
            else
            {
                // Text is used as a format string, so "{0} selected" becomes "0 selected".
                Text = string.Format(Text, "0");
            }
        }

        #region IScriptControl Members
        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            QGridView grid = new ControlFinder(Page).FindControlByID(GridID) as QGridView;
            // Describes the client type Brironor.QGridCounter: it links the grid component by
            // client ID and passes Text and the number of selected keys at render time.
            ScriptControlDescriptor desc = new ScriptControlDescriptor("Brironor.QGridCounter", ClientID);

            desc.AddComponentProperty("grid", grid.ClientID);
            desc.AddProperty("text", Text);
            desc.AddProperty("count", grid.SelectedDataKeys.Count);

            return new ScriptDescriptor[] { desc };
        }

        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            // The two toolkit scripts come from the AjaxControlToolkit assembly and are listed
            // ahead of the counter's own embedded script.
            return new ScriptReference[] {
                new ScriptReference("AjaxControlToolkit.ExtenderBase.BaseScripts.js", "AjaxControlToolkit"),
                new ScriptReference("AjaxControlToolkit.HoverExtender.HoverBehavior.js", "AjaxControlToolkit"),
                new ScriptReference("Brironor.WebControls.QGridCounter.js", "Brironor.WebControls")
            };
        }
        #endregion
    }
}
