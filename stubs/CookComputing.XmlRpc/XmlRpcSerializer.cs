// Stub of the XML-RPC client library: writes and reads methodCall / methodResponse documents, and maps
// values to the declared .NET types (structs by their XmlRpcMember names, both ways).
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace CookComputing.XmlRpc
{
    /// <summary>
    /// The library's serializer is an instance class that reads and writes streams; this one is
    /// static and works on strings.
    /// </summary>
    public static class XmlRpcSerializer
    {
        private const string DateFormat = "yyyyMMdd'T'HH':'mm':'ss";

        public static string SerializeRequest(string methodName, object[] args)
        {
            return Write(w =>
            {
                w.WriteStartElement("methodCall");
                w.WriteElementString("methodName", methodName);
                w.WriteStartElement("params");
                foreach (object arg in args ?? new object[0])
                {
                    w.WriteStartElement("param");
                    WriteValue(w, arg);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
            });
        }

        public static string SerializeResponse(object result)
        {
            return Write(w =>
            {
                w.WriteStartElement("methodResponse");
                w.WriteStartElement("params");
                w.WriteStartElement("param");
                WriteValue(w, result);
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
            });
        }

        public static string SerializeFault(int faultCode, string faultString)
        {
            XmlRpcStruct fault = new XmlRpcStruct();
            fault["faultCode"] = faultCode;
            fault["faultString"] = faultString ?? "";
            return Write(w =>
            {
                w.WriteStartElement("methodResponse");
                w.WriteStartElement("fault");
                WriteValue(w, fault);
                w.WriteEndElement();
                w.WriteEndElement();
            });
        }

        /// <summary>Reads a methodCall: the method name and its parameters as plain values.</summary>
        public static object[] ParseRequest(string xml, out string methodName)
        {
            XmlElement root = Load(xml, "methodCall");
            XmlElement name = Child(root, "methodName");
            if (name == null)
            {
                throw new XmlRpcException("methodCall has no methodName");
            }
            methodName = name.InnerText.Trim();
            ArrayList args = new ArrayList();
            XmlElement prms = Child(root, "params");
            if (prms != null)
            {
                foreach (XmlElement param in Children(prms))
                {
                    args.Add(ReadValue(Child(param, "value"), typeof(object), "param"));
                }
            }
            return args.ToArray();
        }

        /// <summary>Reads a methodResponse into the given type; a fault is thrown as XmlRpcFaultException.</summary>
        public static object ParseResponse(string xml, Type returnType)
        {
            XmlElement root = Load(xml, "methodResponse");
            XmlElement fault = Child(root, "fault");
            if (fault != null)
            {
                XmlRpcStruct f = ReadValue(Child(fault, "value"), typeof(object), "fault") as XmlRpcStruct;
                if (f == null)
                {
                    throw new XmlRpcException("fault is not a struct");
                }
                int code = f["faultCode"] is int ? (int)f["faultCode"] : 0;
                throw new XmlRpcFaultException(code, Convert.ToString(f["faultString"]));
            }
            XmlElement prms = Child(root, "params");
            XmlElement param = prms == null ? null : Child(prms, "param");
            if (param == null)
            {
                if (returnType == typeof(void))
                {
                    return null;
                }
                throw new XmlRpcException("methodResponse has no value");
            }
            return ReadValue(Child(param, "value"), returnType == typeof(void) ? typeof(object) : returnType, "response");
        }

        private static string Write(Action<XmlWriter> body)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings { Encoding = Encoding.UTF8, OmitXmlDeclaration = true };
            using (XmlWriter w = XmlWriter.Create(sb, settings))
            {
                body(w);
            }
            return "<?xml version=\"1.0\"?>\n" + sb;
        }

        private static XmlElement Load(string xml, string rootName)
        {
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
            try
            {
                doc.LoadXml(xml);
            }
            catch (XmlException ex)
            {
                throw new XmlRpcException("invalid XML-RPC document", ex);
            }
            if (doc.DocumentElement == null || doc.DocumentElement.Name != rootName)
            {
                throw new XmlRpcException("expected " + rootName);
            }
            return doc.DocumentElement;
        }

        private static XmlElement Child(XmlElement parent, string name)
        {
            foreach (XmlNode n in parent.ChildNodes)
            {
                if (n is XmlElement && n.Name == name)
                {
                    return (XmlElement)n;
                }
            }
            return null;
        }

        private static ArrayList Children(XmlElement parent)
        {
            ArrayList list = new ArrayList();
            foreach (XmlNode n in parent.ChildNodes)
            {
                if (n is XmlElement)
                {
                    list.Add(n);
                }
            }
            return list;
        }

        #region writing

        public static void WriteValue(XmlWriter w, object value)
        {
            w.WriteStartElement("value");
            if (value == null)
            {
                w.WriteElementString("nil", "");
            }
            else if (value is string || value is Guid || value is char)
            {
                w.WriteElementString("string", value.ToString());
            }
            else if (value is Enum)
            {
                w.WriteElementString("i4", Convert.ToInt32(value).ToString(CultureInfo.InvariantCulture));
            }
            else if (value is int || value is short || value is byte || value is sbyte || value is ushort)
            {
                w.WriteElementString("i4", Convert.ToInt32(value).ToString(CultureInfo.InvariantCulture));
            }
            else if (value is long || value is uint || value is ulong)
            {
                w.WriteElementString("i8", Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
            }
            else if (value is bool)
            {
                w.WriteElementString("boolean", (bool)value ? "1" : "0");
            }
            else if (value is double || value is float || value is decimal)
            {
                w.WriteElementString("double", Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is DateTime)
            {
                w.WriteElementString("dateTime.iso8601", ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture));
            }
            else if (value is byte[])
            {
                w.WriteElementString("base64", Convert.ToBase64String((byte[])value));
            }
            else if (value is IDictionary)
            {
                w.WriteStartElement("struct");
                foreach (DictionaryEntry e in (IDictionary)value)
                {
                    WriteMember(w, e.Key.ToString(), e.Value);
                }
                w.WriteEndElement();
            }
            else if (value is IEnumerable)
            {
                w.WriteStartElement("array");
                w.WriteStartElement("data");
                foreach (object item in (IEnumerable)value)
                {
                    WriteValue(w, item);
                }
                w.WriteEndElement();
                w.WriteEndElement();
            }
            else
            {
                // a mapped class: its public fields and properties, under their XmlRpcMember names
                w.WriteStartElement("struct");
                foreach (MemberInfo mi in MappedMembers(value.GetType()))
                {
                    object v = mi is FieldInfo ? ((FieldInfo)mi).GetValue(value) : ((PropertyInfo)mi).GetValue(value, null);
                    if (v == null)
                    {
                        if (MissingAction(mi) == MappingAction.Error)
                        {
                            throw new XmlRpcException("member " + mi.Name + " of " + value.GetType().Name + " is null");
                        }
                        continue;
                    }
                    WriteMember(w, MemberName(mi), v);
                }
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        private static void WriteMember(XmlWriter w, string name, object value)
        {
            w.WriteStartElement("member");
            w.WriteElementString("name", name);
            WriteValue(w, value);
            w.WriteEndElement();
        }

        #endregion

        #region reading

        private static object ReadValue(XmlElement valueElem, Type target, string where)
        {
            if (valueElem == null)
            {
                throw new XmlRpcException("missing value in " + where);
            }
            XmlElement typed = null;
            foreach (XmlNode n in valueElem.ChildNodes)
            {
                if (n is XmlElement)
                {
                    typed = (XmlElement)n;
                    break;
                }
            }
            object plain;
            string kind = typed == null ? "string" : typed.Name;
            string text = typed == null ? valueElem.InnerText : typed.InnerText;
            switch (kind)
            {
                case "string":
                    plain = text;
                    break;
                case "i4":
                case "int":
                    plain = int.Parse(text.Trim(), CultureInfo.InvariantCulture);
                    break;
                case "i8":
                    plain = long.Parse(text.Trim(), CultureInfo.InvariantCulture);
                    break;
                case "boolean":
                    // "true" in any case is also read as true, and any other text as false; the
                    // library accepts only 0 and 1 and rejects other text.
                    plain = text.Trim() == "1" || text.Trim().ToLowerInvariant() == "true";
                    break;
                case "double":
                    plain = double.Parse(text.Trim(), CultureInfo.InvariantCulture);
                    break;
                case "dateTime.iso8601":
                    plain = ParseDate(text.Trim());
                    break;
                case "base64":
                    plain = Convert.FromBase64String(text.Trim());
                    break;
                case "nil":
                    plain = null;
                    break;
                case "struct":
                    return ReadStruct(typed, target, where);
                case "array":
                    return ReadArray(typed, target, where);
                default:
                    throw new XmlRpcException("unknown XML-RPC type " + kind + " in " + where);
            }
            return ConvertScalar(plain, target, where);
        }

        private static DateTime ParseDate(string text)
        {
            string[] formats = { DateFormat, "yyyy-MM-dd'T'HH':'mm':'ss", "yyyyMMdd'T'HHmmss", "yyyy-MM-dd'T'HH':'mm':'ssK" };
            return DateTime.ParseExact(text, formats, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }

        private static object ConvertScalar(object plain, Type target, string where)
        {
            if (target == typeof(object) || plain == null)
            {
                return plain;
            }
            if (target.IsInstanceOfType(plain))
            {
                return plain;
            }
            Type t = Nullable.GetUnderlyingType(target) ?? target;
            if (t.IsEnum && plain is int)
            {
                return Enum.ToObject(t, plain);
            }
            if (t == typeof(long) && plain is int)
            {
                return (long)(int)plain;
            }
            if (t == typeof(double) && (plain is int || plain is long))
            {
                return Convert.ToDouble(plain);
            }
            if (t.IsInstanceOfType(plain))
            {
                return plain;
            }
            throw new XmlRpcTypeMismatchException(where + " contains " + plain.GetType().Name + " value where " + target.Name + " expected");
        }

        private static object ReadArray(XmlElement arrayElem, Type target, string where)
        {
            XmlElement data = Child(arrayElem, "data");
            ArrayList items = data == null ? new ArrayList() : Children(data);
            Type elemType;
            if (target == typeof(object) || target == typeof(Array))
            {
                elemType = typeof(object);
            }
            else if (target.IsArray)
            {
                elemType = target.GetElementType();
            }
            else
            {
                throw new XmlRpcTypeMismatchException(where + " contains array value where " + target.Name + " expected");
            }
            object[] values = new object[items.Count];
            Type common = null;
            for (int i = 0; i < items.Count; i++)
            {
                values[i] = ReadValue((XmlElement)items[i], elemType, where + "[" + i + "]");
                Type vt = values[i] == null ? typeof(object) : values[i].GetType();
                common = common == null || common == vt ? vt : typeof(object);
            }
            if (elemType == typeof(object) && common != null)
            {
                // an untyped array whose items are all of one type is read as an array of that type
                // (string[], XmlRpcStruct[] ...)
                elemType = common;
            }
            Array result = Array.CreateInstance(elemType, items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                result.SetValue(values[i], i);
            }
            return result;
        }

        private static object ReadStruct(XmlElement structElem, Type target, string where)
        {
            XmlRpcStruct members = new XmlRpcStruct();
            ArrayList memberElems = Children(structElem);
            if (target == typeof(object) || typeof(XmlRpcStruct).IsAssignableFrom(target))
            {
                XmlRpcStruct result = target == typeof(object) ? new XmlRpcStruct() : (XmlRpcStruct)Activator.CreateInstance(target);
                foreach (XmlElement m in memberElems)
                {
                    string name = MemberText(m, where);
                    result[name] = ReadValue(Child(m, "value"), typeof(object), where + "." + name);
                }
                return result;
            }
            if (target.IsPrimitive || target == typeof(string) || target.IsArray || target.IsInterface || target.IsAbstract)
            {
                throw new XmlRpcTypeMismatchException(where + " contains struct value where " + target.Name + " expected");
            }
            object obj = Activator.CreateInstance(target);
            Hashtable byName = new Hashtable();
            foreach (XmlElement m in memberElems)
            {
                // When a member name appears twice, the last one wins; by default the library
                // rejects a struct with a duplicate member.
                byName[MemberText(m, where)] = m;
            }
            foreach (MemberInfo mi in MappedMembers(target))
            {
                string name = MemberName(mi);
                XmlElement m = (XmlElement)byName[name];
                if (m == null)
                {
                    if (MissingAction(mi) == MappingAction.Error)
                    {
                        throw new XmlRpcTypeMismatchException(where + " struct has no member " + name + " for " + target.Name);
                    }
                    continue;
                }
                Type memberType = mi is FieldInfo ? ((FieldInfo)mi).FieldType : ((PropertyInfo)mi).PropertyType;
                object v = ReadValue(Child(m, "value"), memberType, where + "." + name);
                if (mi is FieldInfo)
                {
                    ((FieldInfo)mi).SetValue(obj, v);
                }
                else
                {
                    ((PropertyInfo)mi).SetValue(obj, v, null);
                }
            }
            return obj;
        }

        private static string MemberText(XmlElement member, string where)
        {
            XmlElement name = Child(member, "name");
            if (name == null)
            {
                throw new XmlRpcException("struct member without name in " + where);
            }
            return name.InnerText;
        }

        #endregion

        #region mapping

        private static ArrayList MappedMembers(Type type)
        {
            ArrayList list = new ArrayList();
            foreach (FieldInfo fi in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                list.Add(fi);
            }
            foreach (PropertyInfo pi in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (pi.CanRead && pi.CanWrite && pi.GetIndexParameters().Length == 0)
                {
                    list.Add(pi);
                }
            }
            return list;
        }

        private static string MemberName(MemberInfo mi)
        {
            XmlRpcMemberAttribute attr = (XmlRpcMemberAttribute)Attribute.GetCustomAttribute(mi, typeof(XmlRpcMemberAttribute));
            return attr != null && !string.IsNullOrEmpty(attr.Member) ? attr.Member : mi.Name;
        }

        private static MappingAction MissingAction(MemberInfo mi)
        {
            XmlRpcMissingMappingAttribute attr =
                (XmlRpcMissingMappingAttribute)Attribute.GetCustomAttribute(mi, typeof(XmlRpcMissingMappingAttribute))
                ?? (XmlRpcMissingMappingAttribute)Attribute.GetCustomAttribute(mi.DeclaringType, typeof(XmlRpcMissingMappingAttribute), true);
            return attr == null ? MappingAction.Error : attr.Action;
        }

        #endregion
    }
}
