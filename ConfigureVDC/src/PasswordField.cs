/*
 * Accepts any password text and overrides the revert tooltip so the original value does not appear
 * in it.
 */
using System.Xml;

namespace ConfigureVDC
{
    class PasswordField : BaseField
    {
        public PasswordField(XmlNode xnField)
            : base(xnField)
        { }

        public PasswordField(string key_, string displayName_, string toolTip_,bool readOnly_, bool hidden_, bool advanced_)
            : base(key_, displayName_, toolTip_, readOnly_, hidden_, advanced_)
        { }

        public override bool IsNewValueValid(string newValue, out string errorMessage)
        {
            errorMessage = string.Empty;
            return true;
        }

        public override string RevertToolTipText { get { return "revert to original value"; } }

    }
}
