/*
 * Validates a field as a 32-bit signed integer using Int32.TryParse, so "-5" passes while "5.0",
 * "" and values beyond the Int32 range fail.
 */
using System;
using System.Xml;

namespace ConfigureVDC
{
    class IntField : BaseField
    {
        public IntField(XmlNode xnField)
            : base(xnField)
        { }

        public override bool IsNewValueValid(string newValue, out string errorMessage)
        {
            errorMessage = string.Empty;
            int intValue;
            bool success = Int32.TryParse(newValue, out intValue);
            if (!success)
            {
                errorMessage = "field cannot contain non-integer value!";
            }

            return success;

        }

    }
}
