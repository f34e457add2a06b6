/*
 * Builds a choice field's map of display names to stored values from the semicolon-separated
 * possibleNames and possibleValues attributes, and accepts a value only if it is one of the stored
 * values.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ConfigureVDC
{
    class ChoiceField : BaseField
    {
        // PossibleValue is a pair. value will be shown in the "Advanced", possibleName will be shown in the "General"
        public Dictionary<string, string> PossibleValues
        {
            get;
            protected set;
        }

        public ChoiceField(XmlNode xnField)
            : base(xnField)
        {
            List<string> pvList = null;
            XmlAttribute pvAttr = xnField.Attributes.GetNamedItem("possibleValues") as XmlAttribute;
            if (pvAttr != null)
            {
                // Split keeps empty entries, so "a;;b" yields three items, the middle one empty.
                pvList = new List<string>(pvAttr.Value.Split(';'));
            }

            List<string> valList = null;
            XmlAttribute valAttr = xnField.Attributes.GetNamedItem("possibleNames") as XmlAttribute;
            if (valAttr != null)
            {
                valList = new List<string>(valAttr.Value.Split(';')); 
            }

            PossibleValues = new Dictionary<string, string>();
            // Without names each value maps to itself; with names the lists pair by index, so
            // possibleNames="Low;High" with possibleValues="1;2" gives Low→1 and High→2. The loop
            // runs over the values list, so extra names are ignored, fewer names than values makes
            // valList[i] throw ArgumentOutOfRangeException, and a repeated name makes Add throw
            // ArgumentException.
            if (valList == null)
            {
                if (pvList != null)
                {
                    foreach (string possibleValue in pvList)
                    {
                        PossibleValues.Add(possibleValue, possibleValue);
                    }
                }
            }
            else
            {
                for (int i = 0; i < pvList.Count; i++)
                {
                    PossibleValues.Add(valList[i], pvList[i]);
                }
            }
        }

        public override bool IsNewValueValid(string newValue, out string errorMessage)
        {
            errorMessage = string.Empty;
            // Checks against the stored values, not the display names, so with the example above
            // "1" passes and "Low" fails.
            bool success = PossibleValues.ContainsValue(newValue);
            if (!success)
            {
                if (newValue == string.Empty)
                {
                    errorMessage = "empty value is not valid!";
                }
                else
                {
                    errorMessage = string.Format("value '{0}' is not valid!",newValue);
                }
            }

            return success;

        }

    }
}
