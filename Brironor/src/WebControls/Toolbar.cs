/*
 * Defines a panel-based toolbar whose markup children must be ToolbarItem elements; whitespace
 * literals are skipped and any other child type throws HttpException. Each item gets the toolbar
 * as its owner when it is added. Events bubbled up by items are turned into ItemClick, with the
 * command name carried in ToolbarEventArgs.
 */
using System;
using System.Web.UI.WebControls;

namespace Brironor.WebControls
{
    public sealed class ToolbarEventArgs : EventArgs
    {
        public string ActionName { get { return actionName; } }

        private readonly string actionName;

        public ToolbarEventArgs(string actionName)
        {
            this.actionName = actionName;
        }

    }
    [System.Web.UI.ParseChildren(typeof(ToolbarItem))]
    public abstract class Toolbar : Panel
    {
        #region Properties
        private string actionProviderID = null;

        public string ActionProviderID
        {
            get { return actionProviderID; }
            set { actionProviderID = value; }
        } 
        #endregion
        public event EventHandler<ToolbarEventArgs> ItemClick;

        #region ControlBuilder implementation
        protected override void AddParsedSubObject(object obj)
        {
            ToolbarItem item = obj as ToolbarItem;
            if (item != null)
            {
                Controls.Add(item);
            }
            else if (!(obj is System.Web.UI.LiteralControl))
            {
                throw new System.Web.HttpException(String.Format("Toolbar cannot have children of type '{0}'.", obj.GetType()));
            }
        } 
        #endregion
        /// <summary>
        /// Sets the owner before base handling, so each item knows its toolbar as soon as it is
        /// added.
        /// </summary>
        protected override void AddedControl(System.Web.UI.Control control, int index)
        {
            (control as ToolbarItem).SetOwner(this);
            base.AddedControl(control, index);
        }
        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            CommandEventArgs e = args as CommandEventArgs;
            OnItemClick(new ToolbarEventArgs(e.CommandName));
            // Returning false marks the event as not handled, so ASP.NET keeps bubbling it to
            // parent controls after ItemClick fires.
            return false;
        }
        protected virtual void OnItemClick(ToolbarEventArgs e)
        {
            if (ItemClick != null)
            {
                ItemClick(this, e);
            }
        }
    }
    public class ListToolbar : Toolbar
    {
        
    }
}
