using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using AjaxControlToolkit;

namespace Brironor.WebControls
{
    /// <summary>
    /// Holds the actions a toolbar offers, looked up by name, and keeps their view state (the
    /// enabled flag) across postbacks. On the client it is the component the toolbar items ask
    /// for their action; it renders as a hidden element.
    /// </summary>
    [ParseChildren(true)]
    [PersistChildren(false)]
    [ClientScriptResource("Brironor.ActionProvider", "Brironor.WebControls.ActionProvider.js")]
    public class ActionProvider : ScriptControlBase
    {
        private ActionCollection actions;

        public ActionProvider()
            : base(false, HtmlTextWriterTag.Div)
        {
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ActionCollection Actions
        {
            get
            {
                if (actions == null)
                {
                    actions = new ActionCollection();
                }
                return actions;
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            base.AddAttributesToRender(writer);
        }

        protected override object SaveViewState()
        {
            ArrayList states = new ArrayList();
            foreach (Action action in Actions)
            {
                states.Add(action.SaveViewState());
            }
            return new Pair(base.SaveViewState(), states);
        }

        /// <summary>
        /// The saved states are given back to the actions by position, so the markup must declare
        /// the same actions in the same order on every request.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            Pair pair = savedState as Pair;
            if (pair == null)
            {
                base.LoadViewState(savedState);
                return;
            }
            base.LoadViewState(pair.First);
            ArrayList states = pair.Second as ArrayList;
            for (int i = 0; states != null && i < states.Count && i < Actions.Count; i++)
            {
                Actions[i].LoadViewState(states[i]);
            }
        }

        protected override void DescribeComponent(ScriptComponentDescriptor descriptor)
        {
            base.DescribeComponent(descriptor);
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            foreach (Action action in Actions)
            {
                Dictionary<string, object> a = new Dictionary<string, object>();
                a["name"] = action.Name;
                a["enabled"] = action.Enabled;
                a["available"] = (int)action.Available;
                a["onClientDo"] = action.OnClientDo;
                list.Add(a);
            }
            descriptor.AddProperty("actions", list);
        }
    }
}
