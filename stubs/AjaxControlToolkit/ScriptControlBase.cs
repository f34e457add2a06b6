// Stand-in for AjaxControlToolkit (not served): base of the script controls; renders as the given
// tag and describes its client control from the attributes of the derived class.
using System;
using System.Collections.Generic;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public abstract class ScriptControlBase : ScriptControl
    {
        private readonly bool supportsClientState;
        private readonly HtmlTextWriterTag tagKey;

        protected ScriptControlBase(bool supportsClientState, HtmlTextWriterTag tag)
        {
            this.supportsClientState = supportsClientState;
            this.tagKey = tag;
        }

        protected override HtmlTextWriterTag TagKey
        {
            get { return tagKey; }
        }

        /// <summary>The hidden field that carries the client state (only when the control keeps one).</summary>
        protected string ClientStateFieldID
        {
            get { return ClientID + "_ClientState"; }
        }

        /// <summary>The client state posted back last, or null.</summary>
        protected string ClientState
        {
            get { return Page != null && supportsClientState ? Page.Request.Form[ClientStateFieldID] : null; }
        }

        /// <summary>
        /// The child controls are made on load, so that a postback raised by one of them (a
        /// link or button the control holds) finds it.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            EnsureChildControls();
        }

        protected override void OnPreRender(EventArgs e)
        {
            EnsureChildControls();
            base.OnPreRender(e);
            if (supportsClientState)
            {
                ScriptManager.RegisterHiddenField(this, ClientStateFieldID, ClientState ?? string.Empty);
            }
        }

        protected virtual void DescribeComponent(ScriptComponentDescriptor descriptor)
        {
            ScriptObjectBuilder.DescribeComponent(this, descriptor, this);
            if (supportsClientState)
            {
                descriptor.AddElementProperty("clientStateField", ClientStateFieldID);
            }
        }

        protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            ScriptControlDescriptor descriptor = new ScriptControlDescriptor(ScriptObjectBuilder.GetComponentType(GetType()), ClientID);
            DescribeComponent(descriptor);
            return new ScriptDescriptor[] { descriptor };
        }

        protected override IEnumerable<ScriptReference> GetScriptReferences()
        {
            return ScriptObjectBuilder.GetScriptReferences(GetType());
        }
    }
}
