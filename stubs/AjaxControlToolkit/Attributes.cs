// Stand-in for AjaxControlToolkit (not served): the attributes that mark the server properties
// and client scripts of an extender or script control; ScriptObjectBuilder reads them.
using System;

namespace AjaxControlToolkit
{
    /// <summary>The property is sent to the client component.</summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class ExtenderControlPropertyAttribute : Attribute
    {
    }

    /// <summary>The name the property has on the client component (default: the server name).</summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class ClientPropertyNameAttribute : Attribute
    {
        public ClientPropertyNameAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }
    }

    /// <summary>The property holds a server control ID; the client gets that control's DOM element.</summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class ElementReferenceAttribute : Attribute
    {
    }

    /// <summary>The property must have a value before the control describes itself to the client.</summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class RequiredPropertyAttribute : Attribute
    {
    }

    /// <summary>The scripts of another type (its ClientScriptResource attributes) load before this one's, by Order.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequiredScriptAttribute : Attribute
    {
        public RequiredScriptAttribute(Type extenderType)
            : this(extenderType, 0)
        {
        }

        public RequiredScriptAttribute(Type extenderType, int loadOrder)
        {
            ExtenderType = extenderType;
            LoadOrder = loadOrder;
        }

        public Type ExtenderType { get; private set; }
        public int LoadOrder { get; private set; }
    }

    /// <summary>
    /// The client component type the control creates and the embedded script resource (in the
    /// assembly of the type carrying the attribute) that defines it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class ClientScriptResourceAttribute : Attribute
    {
        public ClientScriptResourceAttribute(string componentType, string resourcePath)
        {
            ComponentType = componentType;
            ResourcePath = resourcePath;
        }

        public string ComponentType { get; private set; }
        public string ResourcePath { get; private set; }
    }
}
