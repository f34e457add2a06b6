// Stand-in for AjaxControlToolkit (not served): turns the attributes of an extender or script
// control into its client description (properties, element and ID references) and its script list.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public static class ScriptObjectBuilder
    {
        /// <summary>
        /// Adds every [ExtenderControlProperty] of the instance to the descriptor under its client
        /// name. A value equal to its [DefaultValue] is not sent; an ID reference is turned into the
        /// client ID of the control it names, looked up from the given control outwards.
        /// </summary>
        public static void DescribeComponent(object instance, ScriptComponentDescriptor descriptor, Control control)
        {
            foreach (PropertyInfo prop in instance.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!prop.IsDefined(typeof(ExtenderControlPropertyAttribute), true) || prop.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                string clientName = prop.Name;
                ClientPropertyNameAttribute nameAttr = (ClientPropertyNameAttribute)Attribute.GetCustomAttribute(prop, typeof(ClientPropertyNameAttribute), true);
                if (nameAttr != null && !string.IsNullOrEmpty(nameAttr.PropertyName))
                {
                    clientName = nameAttr.PropertyName;
                }
                object value = prop.GetValue(instance, null);
                bool required = prop.IsDefined(typeof(RequiredPropertyAttribute), true);
                if (required && (value == null || (value is string && ((string)value).Length == 0)))
                {
                    throw new ArgumentException(string.Format("The property {0} of {1} must be set.", prop.Name, instance.GetType().Name));
                }
                DefaultValueAttribute defAttr = (DefaultValueAttribute)Attribute.GetCustomAttribute(prop, typeof(DefaultValueAttribute), true);
                if (!required && defAttr != null && object.Equals(defAttr.Value, value))
                {
                    continue;
                }
                if (value == null)
                {
                    continue;
                }
                bool elementRef = prop.IsDefined(typeof(ElementReferenceAttribute), true);
                bool idRef = prop.IsDefined(typeof(IDReferencePropertyAttribute), true);
                if ((elementRef || idRef) && value is string)
                {
                    string id = (string)value;
                    if (id.Length == 0)
                    {
                        continue;
                    }
                    Control target = FindControl(control, id);
                    string clientId = target != null ? target.ClientID : id;
                    if (elementRef)
                    {
                        descriptor.AddElementProperty(clientName, clientId);
                    }
                    else
                    {
                        descriptor.AddProperty(clientName, clientId);
                    }
                    continue;
                }
                if (value is Enum)
                {
                    // Enums reach the client by name, as the client script compares them.
                    descriptor.AddProperty(clientName, value.ToString());
                    continue;
                }
                descriptor.AddProperty(clientName, value);
            }
        }

        /// <summary>
        /// The scripts the type needs, in load order: first those of the types named by its
        /// [RequiredScript] attributes (by LoadOrder, each with its own requirements), then its own
        /// [ClientScriptResource] scripts from the base class down; each script once.
        /// </summary>
        public static IEnumerable<ScriptReference> GetScriptReferences(Type type)
        {
            List<ScriptReference> result = new List<ScriptReference>();
            AddScriptReferences(type, result, new HashSet<string>(), new HashSet<Type>());
            return result;
        }

        static void AddScriptReferences(Type type, List<ScriptReference> result, HashSet<string> seen, HashSet<Type> visited)
        {
            if (!visited.Add(type))
            {
                return;
            }
            List<Type> hierarchy = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                hierarchy.Insert(0, t);
            }
            foreach (Type t in hierarchy)
            {
                foreach (RequiredScriptAttribute req in t.GetCustomAttributes(typeof(RequiredScriptAttribute), false).Cast<RequiredScriptAttribute>().OrderBy(a => a.LoadOrder))
                {
                    if (req.ExtenderType != null)
                    {
                        AddScriptReferences(req.ExtenderType, result, seen, visited);
                    }
                }
            }
            foreach (Type t in hierarchy)
            {
                foreach (ClientScriptResourceAttribute res in t.GetCustomAttributes(typeof(ClientScriptResourceAttribute), false))
                {
                    if (!string.IsNullOrEmpty(res.ResourcePath) && seen.Add(t.Assembly.FullName + "|" + res.ResourcePath))
                    {
                        result.Add(new ScriptReference(res.ResourcePath, t.Assembly.FullName));
                    }
                }
            }
        }

        /// <summary>The client component type of the most derived [ClientScriptResource] that names one.</summary>
        public static string GetComponentType(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (ClientScriptResourceAttribute res in t.GetCustomAttributes(typeof(ClientScriptResourceAttribute), false))
                {
                    if (!string.IsNullOrEmpty(res.ComponentType))
                    {
                        return res.ComponentType;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Looks the ID up in the control's naming container, then in each outer one; a container
        /// whose own ID matches is found too.
        /// </summary>
        public static Control FindControl(Control control, string id)
        {
            for (Control container = control.NamingContainer; container != null; container = container.NamingContainer)
            {
                if (container.ID == id)
                {
                    return container;
                }
                Control found = container.FindControl(id);
                if (found != null)
                {
                    return found;
                }
            }
            return control.Page != null ? control.Page.FindControl(id) : null;
        }
    }
}
