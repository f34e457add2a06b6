// Stand-in for AjaxControlToolkit (not served): base of the extenders; keeps the properties in
// view state and describes the client behavior from the attributes of the derived class.
using System;
using System.Collections.Generic;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public abstract class ExtenderControlBase : ExtenderControl
    {
        protected V GetPropertyValue<V>(string propertyName, V nullValue)
        {
            object value = ViewState[propertyName];
            return value == null ? nullValue : (V)value;
        }

        protected void SetPropertyValue<V>(string propertyName, V value)
        {
            ViewState[propertyName] = value;
        }

        protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
        {
            ScriptBehaviorDescriptor descriptor = new ScriptBehaviorDescriptor(ScriptObjectBuilder.GetComponentType(GetType()), targetControl.ClientID);
            ScriptObjectBuilder.DescribeComponent(this, descriptor, this);
            return new ScriptDescriptor[] { descriptor };
        }

        protected override IEnumerable<ScriptReference> GetScriptReferences()
        {
            return ScriptObjectBuilder.GetScriptReferences(GetType());
        }
    }
}
