/*
 * Accepts any text for a plain string field, with both an XML and an explicit-argument constructor
 * and a validator that always succeeds with an empty message.
 */
using System.Xml;

namespace ConfigureVDC
{
    class StringField : BaseField
    {
        public StringField(XmlNode xnField)
            : base(xnField)
        { }

        public StringField(string key_, string displayName_, string toolTip_,bool readOnly_, bool hidden_, bool advanced_)
            : base(key_, displayName_, toolTip_, readOnly_, hidden_, advanced_)
        { }

        public override bool IsNewValueValid(string newValue, out string errorMessage)
        {
            errorMessage = string.Empty;
            return true;
        }

    }
}
