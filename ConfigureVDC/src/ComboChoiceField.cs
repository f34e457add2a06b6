/*
 * Builds a combobox field's choice table from the possibleValues and possibleNames attributes of
 * its XML node, then checks proposed values against that table. The constructor fills
 * PossibleValues once as a name-to-value map, and IsNewValueValid only reads it, comparing against
 * the stored values rather than the names.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ConfigureVDC
{
    /// <summary>
    /// Holds information about a config tool combobox control
    /// </summary>
    class ComboChoiceField : BaseField
    {
        public Dictionary<string, string> PossibleValues { get; protected set; }

        /// <summary>
        /// Constructor for ComboChoiceField
        /// </summary>
        /// <param name="xnField"></param>
        public ComboChoiceField(XmlNode xnField)
            : base(xnField)
        {
            List<string> possibleValues = null;
            List<string> possibleNames = null;

            XmlAttribute valuesAttribute = xnField.Attributes.GetNamedItem("possibleValues") as XmlAttribute;
            if (valuesAttribute != null)
            {
                // Split keeps empty entries, so "a;;b" yields three items, one of them an empty
                // string.
                possibleValues = new List<string>(valuesAttribute.Value.Split(';'));
            }

            XmlAttribute namesAttribute = xnField.Attributes.GetNamedItem("possibleNames") as XmlAttribute;
            if (namesAttribute != null)
            {
                possibleNames = new List<string>(namesAttribute.Value.Split(';'));
            }

            PossibleValues = new Dictionary<string, string>();
            // Without names, each value is its own key, so possibleValues "a;b" gives {a:a, b:b}.
            // With names, the two lists pair by position, so names "Low;High" and values "0;1"
            // give {Low:0, High:1}. A repeated key makes Add throw.
            if (possibleNames == null)
            {
                if (possibleValues != null)
                {
                    foreach (string val in possibleValues)
                    {
                        PossibleValues.Add(val, val);
                    }
                }
            }
            else
            {
                for (int i = 0; i < possibleValues.Count; ++i)
                {
                    PossibleValues.Add(possibleNames[i], possibleValues[i]);
                }
            }
        }

        public override bool IsNewValueValid(string newValue, out string errorMessage)
        {
            errorMessage = string.Empty;
            // Only values count, so with {Low:0, High:1} the input "1" passes and "High" fails.
            bool valid = PossibleValues.ContainsValue(newValue);
            
            if (!valid)
            {
                if (newValue == string.Empty)
                {
                    errorMessage = "empty value is not valid!";
                }
                else
                {
                    errorMessage = string.Format("value '{0}' is not valid!", newValue);
                }
            }

            return valid;
        }
    }
}
