/*
 * Holds two helpers. One appends a CSS class to a class list unless the list already contains it;
 * the other searches a control tree depth-first for an ID, ignoring case.
 */
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Text;

namespace Brironor.WebControls
{
    public static class WebUtils
    {
        public static string AddCssClass(string originCssClass, string addCssClass)
        {
            // This is a case-insensitive substring test, so adding "sel" to "selected" returns
            // "selected" unchanged.
            if (originCssClass.ToLower().Contains(addCssClass.ToLower()))
            {
                return originCssClass;
            }
            var sb = new StringBuilder(originCssClass);
            // A space is added only when the original list is non-empty: "row" plus "hl" gives
            // "row hl", while "" plus "hl" gives "hl".
            if (!string.IsNullOrEmpty(originCssClass))
            {
                sb.Append(" ");
            }
            sb.Append(addCssClass);
            return sb.ToString();
        }

    }

    public class ControlFinder
    {
        private Control root;

        public ControlFinder(Control root)
        {
            this.root = root;
        }

        public Control FindControlByID(string ID)
        {
            return FindControlByIDInternal(root, ID);
        }

        private Control FindControlByIDInternal(Control parent, string ID)
        {
            // The parent is checked before its children, and the first match in depth-first order
            // is returned, or null if the subtree has none.
            if (string.Compare(parent.ID, ID, true) == 0)
            {
                return parent;
            }
            foreach (Control item in parent.Controls)
            {
                var control = FindControlByIDInternal(item, ID);
                if (control != null)
                {
                    return control;
                }
            }
            return null;
        }
    }
}
