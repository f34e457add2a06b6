using System;
using System.Collections;
using System.Reflection;
using System.Text;

namespace VdcUtils
{
    /// <summary>
    /// Text form of an object for logs and ToString: one "name: value" line per public readable
    /// property, or per entry of a dictionary (such as an XML-RPC struct).
    /// </summary>
    public static class ObjectDescriptor
    {
        public static string ToString(object obj)
        {
            StringBuilder builder = new StringBuilder();
            ToStringBuilder(obj, builder);
            return builder.ToString();
        }

        public static void ToStringBuilder(object obj, StringBuilder builder)
        {
            if (obj == null)
            {
                builder.AppendLine("null");
                return;
            }

            IDictionary dictionary = obj as IDictionary;
            if (dictionary != null)
            {
                foreach (DictionaryEntry entry in dictionary)
                {
                    builder.AppendFormat("{0}: {1}", entry.Key, entry.Value).AppendLine();
                }
                return;
            }

            Array array = obj as Array;
            if (array != null)
            {
                // An array of replies (e.g. XML-RPC structs): each element in turn.
                foreach (object element in array)
                {
                    ToStringBuilder(element, builder);
                }
                return;
            }

            foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                object value;
                try
                {
                    value = property.GetValue(obj, null);
                }
                catch (TargetInvocationException)
                {
                    // A getter that throws (e.g. on a half-filled object) is shown, not raised.
                    value = "?";
                }
                builder.AppendFormat("{0}: {1}", property.Name, value).AppendLine();
            }
        }
    }
}
