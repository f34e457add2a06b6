/*
 * Shows a field's name-to-value choices as a drop-down list and reports the chosen value back.
 * Init fills the items from the dictionary. SetInitialValue then selects the matching entry and
 * only afterwards subscribes to selection changes, so ValueChanged follows later selection changes
 * but not the initial one. GetValue reads the selected ComboKeyValuePair, and the Set*Style
 * methods recolor the background for the error, changed and unchanged states.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace ConfigureVDC
{
    /// <summary>
    /// ComboBox IValueControl implementation
    /// </summary>
    public partial class ComboChoiceValueControl : ComboBox, IValueControl
    {
        public event EventHandler ValueChanged;

        public ComboChoiceValueControl()
        {
            InitializeComponent();
        }

        protected Dictionary<string, string> PossibleValues { get; set; } 

        public void Init(object initializationValue)
        {
            // Any argument that is not a Dictionary<string, string> leaves PossibleValues null and
            // adds no items. DropDownList allows only listed items to be picked, not typed text.
            // Items are appended without clearing.
            PossibleValues = (initializationValue as Dictionary<string, string>);
            this.DropDownStyle = ComboBoxStyle.DropDownList;

            if (PossibleValues != null && PossibleValues.Count > 0)
            {
                foreach (string key in PossibleValues.Keys)
                {
                    var kvp = new ComboKeyValuePair(key, PossibleValues[key]);
                    this.Items.Add(kvp);
                }
            }
        }

        void cb_CheckedChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                // The event args are null, so listeners learn only that a change happened and must
                // call GetValue.
                ValueChanged(this, null);
            }
        }

        public void SetInitialValue(string initialValue)
        {
            int i = 0;
            // i tracks the item's position. Each item is matched on its Value first and then its
            // Key, so either a stored value or a display name selects it. If nothing matches, no
            // item is selected.
            foreach (object comboitem in this.Items)
            {
                var combokvp = (ComboKeyValuePair)comboitem;
                
                if (!string.IsNullOrEmpty(combokvp.Value) && combokvp.Value == initialValue)
                {
                    this.SelectedIndex = i;
                    break;
                }
                else if (!string.IsNullOrEmpty(combokvp.Key) && combokvp.Key == initialValue)
                {
                    this.SelectedIndex = i;
                    break;
                }
                
                ++i;
            }

            // Subscribing after the selection is set keeps the initial selection from raising
            // ValueChanged.
            this.SelectedIndexChanged += cb_CheckedChanged;
        }

        public string GetValue()
        {
            if (this.SelectedItem != null)
            {
                // Falls back to the Key when the Value is empty.
                return (string.IsNullOrEmpty(((ComboKeyValuePair)this.SelectedItem).Value))
                            ? ((ComboKeyValuePair)this.SelectedItem).Key
                            : ((ComboKeyValuePair)this.SelectedItem).Value;

            }
            else
            {
                return string.Empty;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return !this.Enabled;
            }
            set
            {
                this.Enabled = !value;
            }
        }

        public void SetFocus()
        {
            this.Focus();
        }

        public void SetErrorStyle()
        {
            this.BackColor = Color.LightPink;
        }

        public void SetChangedStyle()
        {
            this.BackColor = Color.Lavender;
        }

        public void SetUnChangedStyle()
        {
            this.BackColor = SystemColors.ControlLightLight;
        }
    }

    public class ComboKeyValuePair
    {
        private KeyValuePair<string, string> pair;

        public ComboKeyValuePair(string key, string value)
        {
            pair = new KeyValuePair<string, string>(key, value);
        }

        public override string ToString()
        {
            // The list displays the stored value rather than the name, unless the value is null.
            if (pair.Value != null)
                return pair.Value.ToString();

            if (pair.Key != null)
                return pair.Key.ToString();

            return string.Empty;
        }

        public string Value
        {
            get
            {
                return pair.Value;
            }
        }

        public string Key
        {
            get
            {
                return pair.Key;
            }
        }
    }
}
