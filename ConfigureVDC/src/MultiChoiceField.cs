/*
 * Validates a comma-separated set of choices, requiring each non-empty item to be one of the
 * stored values; empty items are skipped, so "" and "1,,2" pass when 1 and 2 are values.
 */
using System;
using System.Xml;

namespace ConfigureVDC
{
    class MultiChoiceField : ChoiceField
    {
        public MultiChoiceField(XmlNode xnField)
            : base(xnField)
        {}

        public override bool IsNewValueValid(string newValue, out string errorMessage)
        {
            errorMessage = string.Empty;
            bool success = true;
            foreach (string value in newValue.Split(','))
            {
                if (string.IsNullOrEmpty(value) == false && PossibleValues.ContainsValue(value) == false)
                {
                    success = false;
                    break;
                }
            }
            if (!success)
            {
                errorMessage = string.Format("value '{0}' is not valid!", newValue);
            }
            return success;
        }
    }
}
