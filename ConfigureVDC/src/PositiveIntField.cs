/*
 * Validates a field as a non-negative 32-bit integer: Int32.TryParse must succeed and the result
 * must be at least zero, so "0" and "42" pass and "-1" fails.
 */
using System;
using System.Xml;

namespace ConfigureVDC
{
    class PositiveIntField : BaseField
    {
        public PositiveIntField(XmlNode xnField)
            : base(xnField)
        { }

        public override bool IsNewValueValid(string newValue, out string errorMessage)
        {
            errorMessage = string.Empty;
            int intValue;
            bool success = Int32.TryParse(newValue, out intValue) && intValue>=0;
            if (!success)
            {
                errorMessage = "field should be a positive integer.";
            }

            return success;

        }

    }
}
