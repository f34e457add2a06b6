/*
 * Holds one configuration setting's metadata and value, read either from constructor arguments or
 * from an XML element's attributes. It also tracks whether the edited value differs from the
 * loaded one. Callers set the baseline with SetInitialValue, then write edits through Value, which
 * keeps IsChanged in step by comparing against OriginalValue. Subclasses supply validation through
 * IsNewValueValid, and IsValid runs it on the current value.
 */
using System.Xml;

namespace ConfigureVDC
{
    public abstract class BaseField
    {
        #region Class members
        private string key;
        private string displayName;
        private string toolTip;
        private bool readOnly;
        private bool hidden;
        private bool advanced;
        /// <summary>
        /// Both values start empty, so a field whose initial value is never set reports IsChanged
        /// false and validates the empty string.
        /// </summary>
        private string current_value = string.Empty;
        private string original_value = string.Empty;
        private bool isChanged;
        #endregion

        #region C'tors

        public BaseField(string key_, string displayName_, string toolTip_,bool readOnly_,bool hidden_, bool advanced_)
        {
            key = key_;
            displayName = displayName_;
            toolTip = toolTip_;
            readOnly = readOnly_;
            hidden = hidden_;
            advanced = advanced_;

            //initial values
            isChanged = false;
        }

        /// <summary>
        /// Reads the key, displayName, toolTip, readOnly, hidden and advanced attributes; absent
        /// text attributes stay null except displayName, which falls back to the key.
        /// </summary>
        public BaseField(XmlNode fieldNode)
        {
            XmlAttribute keyAttr = fieldNode.Attributes.GetNamedItem("key") as XmlAttribute;
            if (keyAttr != null)
            {
                key = keyAttr.Value;
            }
            XmlAttribute displayNameAttr = fieldNode.Attributes.GetNamedItem("displayName") as XmlAttribute;
            if (displayNameAttr != null)
            {
                displayName = displayNameAttr.Value;
            }
            else
            {
                displayName = key;
            }
            XmlAttribute toolTipAttr = fieldNode.Attributes.GetNamedItem("toolTip") as XmlAttribute;
            if (toolTipAttr != null)
            {
                toolTip = toolTipAttr.Value;
            }
            XmlAttribute readOnlyAttr = fieldNode.Attributes.GetNamedItem("readOnly") as XmlAttribute;
            if (readOnlyAttr != null)
            {
                // bool.Parse accepts only "true" or "false" (case-insensitive, surrounding
                // whitespace allowed) and throws FormatException for anything else, so a malformed
                // flag stops construction.
                readOnly = bool.Parse(readOnlyAttr.Value);
            }
            else
            {
                readOnly = false;
            }

            XmlAttribute hiddenAttr = fieldNode.Attributes.GetNamedItem("hidden") as XmlAttribute;
            if (hiddenAttr != null)
            {
                hidden = bool.Parse(hiddenAttr.Value);
            }
            else
            {
                hidden = false;
            }

            XmlAttribute advancedAttr = fieldNode.Attributes.GetNamedItem("advanced") as XmlAttribute;
            if (advancedAttr != null)
            {
                advanced = bool.Parse(advancedAttr.Value);
            }
            else
            {
                advanced = false;
            }
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Sets current and original to the same value and clears the change flag, so later edits
        /// are measured against this value.
        /// </summary>
        public void SetInitialValue(string initialValue)
        {
            current_value = original_value = initialValue;
            isChanged = false;
        }
        #endregion

        #region Public interface
        public string Key { get { return key; } } 
        public string DisplayName { get { return displayName; } }
        public string FieldToolTip { get { return toolTip; } }
        public bool ReadOnly { get { return readOnly; } }
        public bool Hidden { get { return hidden; } }
        public bool Advanced { get { return advanced; } }
        public string Value {
            get
            {
                return current_value;

            }
            set
            {
                // IsChanged is recomputed from the original each time, so undoing an edit clears
                // it: with original "5", setting "6" marks it changed and setting "5" again marks
                // it unchanged. Assigning the current value again does nothing.
                if (current_value != value)
                {
                    current_value = value;
                    if (current_value != original_value)
                    {
                        isChanged = true;
                    }
                    else
                    {
                        isChanged = false;
                    }
                }
            } 
        }
        public string OriginalValue { get { return original_value; } }
        public bool IsValid(out string errorMessage)
        {
            return IsNewValueValid(current_value, out errorMessage);

        }
        public abstract bool IsNewValueValid(string newValue, out string errorMessage);
             
        public bool IsChanged { get { return isChanged; } }
        /// <summary>
        /// Shows "[empty]" in place of an empty original, e.g. original "" gives "revert to
        /// original value ([empty])".
        /// </summary>
        public virtual string RevertToolTipText { get { return string.Format("revert to original value ({0})", OriginalValue == string.Empty ? "[empty]" : OriginalValue); } }

        #endregion

    }
}
