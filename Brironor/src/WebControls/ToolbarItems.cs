/*
 * Provides toolbar entries rendered as left-floating spans. Each ToolbarItem is tied to an owning
 * Toolbar through SetOwner and to an action through ActionName. The item finds the ActionProvider
 * that the owner names in ActionProviderID, and DescribeComponent hands that provider's client ID
 * to the client component. Text and image items create a LinkButton or ImageButton whose
 * CommandName is the action name, copy the action's OnClientDo script into the client click, and
 * register it for asynchronous postback. SetOwner must run before DescribeComponent or FindAction,
 * since both read the owner.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using AjaxControlToolkit;

namespace Brironor.WebControls
{
    public abstract class ToolbarItem
        : ScriptControlBase
    {
        /// <summary>
        /// Null until SetOwner is called.
        /// </summary>
        Toolbar owner;
        string actionName;

        [ClientPropertyName("actionName")]
        [ExtenderControlProperty]
        public string ActionName
        {
            get { return actionName; }
            set { actionName = value; }
        }

        /// <summary>
        /// Renders the item as a span element.
        /// </summary>
        public ToolbarItem()
            : base(false, HtmlTextWriterTag.Span)
        {
        }

        protected internal void SetOwner(Toolbar owner)
        {
            this.owner = owner;
        }

        protected override void DescribeComponent(ScriptComponentDescriptor descriptor)
        {
            base.DescribeComponent(descriptor);

            // FindControl searches this item's naming container, so the provider must be reachable
            // from there.
            Control c = FindControl(owner.ActionProviderID);
            descriptor.AddComponentProperty("actionProvider", c.ClientID);
        }

        /// <summary>
        /// Returns null when no control with the provider ID is found or it is not an
        /// ActionProvider; otherwise it looks the action up by ActionName.
        /// </summary>
        protected Action FindAction()
        {
            ActionProvider l = FindControl(owner.ActionProviderID) as ActionProvider;
            if (l != null)
            {
                return l.Actions[ActionName];
            }
            return null;
        }

        #region ScriptControlBase overrides
        protected override void Render(HtmlTextWriter writer)
        {
            // Added before base.Render so it lands on the span's style attribute and lines items
            // up side by side.
            writer.AddStyleAttribute("float", "left");
            base.Render(writer);
        }
        #endregion
    }

    [ClientScriptResource("Brironor.ToolbarSeparatorItem", "Brironor.WebControls.Toolbar.ToolbarItems.js")]
    public class ToolbarSeparatorItem
        : ToolbarItem
    {
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            // A plain "|" drawn between neighbouring items.
            Literal l = new Literal();
            l.Text = "|";
            Controls.Add(l);
        }
    }

    [ClientScriptResource("Brironor.ToolbarTextItem", "Brironor.WebControls.Toolbar.ToolbarItems.js")]
    public class ToolbarTextItem
        : ToolbarItem
    {
        string text;
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        #region ToolbarItem overrides
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            LinkButton l = new LinkButton();
            // The ID is derived from the action, for example "lnkEdit", so two items with the same
            // ActionName in one naming container would share an ID.
            l.ID = "lnk" + ActionName;
            l.Text = Text;
            l.CommandName = ActionName;
            // Toolbar clicks post back without running the page's validators; CommandName tells
            // the handler which action was clicked.
            l.CausesValidation = false;

            Action action = FindAction();
            // FindAction can return null, in which case no client click handler is set.
            if (action != null && !string.IsNullOrEmpty(action.OnClientDo))
            {
                l.OnClientClick = action.OnClientDo;
            }

            // Requires a ScriptManager on the page; registering makes the click cause an
            // asynchronous postback instead of a full one.
            ScriptManager.GetCurrent(Page).RegisterAsyncPostBackControl(l);
            Controls.Add(l);
        }
        #endregion
    }

    public class ToolbarNewItem
        : ToolbarTextItem
    {
        /// <summary>
        /// Presets the "New" action with matching caption.
        /// </summary>
        public ToolbarNewItem()
        {
            ActionName = "New";
            Text = "New";
        }
    }

    public class ToolbarEditItem
        : ToolbarTextItem
    {
        public ToolbarEditItem()
        {
            ActionName = "Edit";
            Text = "Edit";
        }
    }

    public class ToolbarDeleteItem
        : ToolbarTextItem
    {
        /// <summary>
        /// The action is "Delete", but the caption shown is "Remove".
        /// </summary>
        public ToolbarDeleteItem()
        {
            ActionName = "Delete";
            Text = "Remove";
        }
    }

    [ClientScriptResource("Brironor.ToolbarImageItem", "Brironor.WebControls.Toolbar.ToolbarItems.js")]
    public class ToolbarImageItem
        : ToolbarItem
    {
        string imageUrl;
        [UrlProperty]
        public string ImageUrl
        {
            get { return imageUrl; }
            set { imageUrl = value; }
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            ImageButton i = new ImageButton();
            i.ID = "btn" + ActionName;
            i.CommandName = ActionName;
            i.CausesValidation = false;
            i.AlternateText = ActionName;
            // The path is built from the page's StyleSheetTheme: theme "Blue" with ImageUrl
            // "edit.png" gives "~/App_Themes/Blue/edit.png".
            i.ImageUrl = "~/App_Themes/" + Page.StyleSheetTheme + "/" + ImageUrl;
            i.ImageAlign = ImageAlign.AbsBottom;

            Action action = FindAction();
            // Same null-safe handling as ToolbarTextItem; without an action or OnClientDo script,
            // the button only posts back.
            if (action != null && !string.IsNullOrEmpty(action.OnClientDo))
            {
                i.OnClientClick = action.OnClientDo;
            }

            ScriptManager.GetCurrent(Page).RegisterAsyncPostBackControl(i);
            Controls.Add(i);
        }
    }
}
