/*
 * Holds protocol settings as a name-to-value dictionary and converts them to and from a flat
 * string. In that string each pair is written as name;value and followed by ;;. Values come in
 * through the indexer, through Add, or from ASP.NET input controls. ParseOptions replaces the
 * whole set from a string, so ToString and ParseOptions round-trip simple names and values.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ProvidersCommon
{
    public class ProtocolOptions
    {
        public const string ELEMENT_DELIMITER = ";";
        public const string DELIMITER = ";;";

        /// <summary>
        /// Add throws on a name that is already present, while the indexer setter and ParseOptions
        /// overwrite it.
        /// </summary>
        private Dictionary<string, string> m_options;
        private StringBuilder sb;

        public ProtocolOptions()
        {
            m_options = new Dictionary<string, string>();
        }

        public ProtocolOptions(string strOptions)
        {
            m_options = new Dictionary<string, string>();
            ParseOptions(strOptions);
        }

        public override string ToString()
        {
            // For options a=1 and b=2 this builds "a;1;;b;2;;", with pair order following the
            // dictionary's enumeration; an empty set gives an empty string.
            sb = new StringBuilder();
            foreach (string key in m_options.Keys)
            {
                sb.Append(key);
                sb.Append(ELEMENT_DELIMITER);
                sb.Append(m_options[key]);
                sb.Append(DELIMITER);
            }
            return sb.ToString();
        }

        public string this[string name]
        {
            get
            {
                // A missing name reads as null rather than throwing; the setter adds the name or
                // replaces its value.
                if (m_options.ContainsKey(name))
                {
                    return m_options[name];
                }
                return null;
            }
            set
            {
                m_options[name] = value;
            }
        }

        public Dictionary<string, string>.KeyCollection Names
        {
            get
            {
                return m_options.Keys;
            }
        }

        public void Add(string strName, string strValue)
        {
            m_options.Add(strName, strValue);
        }

        public void Add(System.Web.UI.WebControls.WebControl control)
        {
            // The control ID is stored with underscores turned into dots by RestoreID. Checkboxes
            // and radio buttons store "True" or "False", and controls of other types are ignored.
            if (control is System.Web.UI.WebControls.TextBox)
            {
                System.Web.UI.WebControls.TextBox txt = control as System.Web.UI.WebControls.TextBox;
                m_options.Add(RestoreID(txt.ID), txt.Text);
            }
            else if (control is System.Web.UI.WebControls.DropDownList)
            {
                System.Web.UI.WebControls.DropDownList ddl = control as System.Web.UI.WebControls.DropDownList;
                m_options.Add(RestoreID(ddl.ID), ddl.SelectedItem.Value);
            }
            else if (control is System.Web.UI.WebControls.CheckBox)
            {
                System.Web.UI.WebControls.CheckBox ddl = control as System.Web.UI.WebControls.CheckBox;
                m_options.Add(RestoreID(ddl.ID), ddl.Checked.ToString());
            }
            else if (control is System.Web.UI.WebControls.RadioButton)
            {
                System.Web.UI.WebControls.RadioButton ddl = control as System.Web.UI.WebControls.RadioButton;
                m_options.Add(RestoreID(ddl.ID), ddl.Checked.ToString());
            }
        }

        public void ParseOptions(string optionsString)
        {
            // Earlier options are dropped even when the new string is null or empty, which leaves
            // the set empty.
            m_options.Clear();

            if (!string.IsNullOrEmpty(optionsString))
            {
                // Splitting "a;1;;b;2;;" on ;; with empty entries removed gives "a;1" and "b;2".
                // Each is then cut at its first ; only, so "a;x;y" yields name "a" and value
                // "x;y".
                string[] options = (optionsString as string).Split(new string[] { DELIMITER }, StringSplitOptions.RemoveEmptyEntries);
                if (null != options && options.Length > 0)
                {
                    char[] chDelim = { ELEMENT_DELIMITER[0] };
                    string[] strOptionPair;
                    foreach (string option in options)
                    {
                        if (option.Contains(ELEMENT_DELIMITER))
                        {
                            strOptionPair = option.Split(chDelim, 2);

                            // Pairs with an empty name or an empty value, such as "a;", are
                            // skipped, and a repeated name keeps its last value.
                            if (strOptionPair.Length == 2 && !string.IsNullOrEmpty(strOptionPair[0]) && !string.IsNullOrEmpty(strOptionPair[1]))
                            {
                                m_options[strOptionPair[0]] = strOptionPair[1];
                            }
                        }
                    }
                }
            }
        }

        public void Delete(string optionsName)
        {
            m_options.Remove(optionsName);
        }

        private string RestoreID(string ID)
        {
            // "_" has no special regex meaning, so every underscore becomes a dot: "Rdp_Width"
            // gives "Rdp.Width".
            return System.Text.RegularExpressions.Regex.Replace(ID, @"_", ".");
        }
    }
}
