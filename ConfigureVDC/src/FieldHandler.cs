/*
 * Picks the field subclass for an XML Field element from its type attribute, returning null when
 * the attribute is missing.
 */
using System;
using System.Xml;
using ObvoNor;

namespace ConfigureVDC
{
    public static class FieldHandler
    {
        public static BaseField GetField(XmlNode xnField)
        {
            XmlAttribute typeAttr = xnField.Attributes.GetNamedItem("type") as XmlAttribute;
            if (typeAttr == null)
            {
                return null;
            }

            // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not a
            // FieldTypeEnum member, so a misspelled type stops loading instead of returning null.
            // A numeric string parses even when no member has that value and then reaches the
            // default branch.
            FieldTypeEnum type = (FieldTypeEnum)Enum.Parse(typeof(FieldTypeEnum), typeAttr.Value);
            switch (type)
            {
                case FieldTypeEnum.STRING:
                    return new StringField(xnField);
                case FieldTypeEnum.PASSWORD:
                    return new PasswordField(xnField);
                case FieldTypeEnum.INT:
                    return new IntField(xnField);
                case FieldTypeEnum.POSITIVE:
                    return new PositiveIntField(xnField);
                case FieldTypeEnum.CHOICE:
                    return new ChoiceField(xnField);
                case FieldTypeEnum.MULTICHOICE:
                    return new MultiChoiceField(xnField);
                case FieldTypeEnum.MACRANGE:
                    return new MACRangeField(xnField);
                default:
                    return null;
            }
        }
    }
}
