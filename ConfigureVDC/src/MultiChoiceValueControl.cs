/*
 * A panel of check boxes edits a multi-choice value held as a comma-separated list. Init must run
 * first: it builds one check box per entry of a label-to-value dictionary and names each box after
 * the panel and the value, so SetInitialValue can find boxes by name. GetValue maps the checked
 * labels back to their values. Any check change raises ValueChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace ConfigureVDC
{
    public class MultiChoiceValueControl : Panel, IValueControl
    {
        private System.ComponentModel.IContainer components;

        public MultiChoiceValueControl()
        {
            InitializeComponent();
        }

        #region IValueControl Members

        public event EventHandler ValueChanged;

        protected Dictionary<string, string> PossibleValues { get; set; }

        public void Init(object initializationValue)
        {
            // Anything other than a Dictionary<string, string> leaves PossibleValues null, so no
            // boxes are built and GetValue returns an empty string.
            PossibleValues = initializationValue as Dictionary<string, string>;

            if (PossibleValues != null && PossibleValues.Count > 0)
            {
                Point controlLoc = new Point(4, 1);
                int cbCount = 0;
                foreach (string key in PossibleValues.Keys)
                {
                    cbCount++;
                    string val = PossibleValues[key];

                    CheckBox cb = new CheckBox();
                    cb.AutoSize = true;
                    cb.Location = controlLoc;
                    // The name embeds the stored value rather than the label, which is what lets
                    // SetInitialValue look a box up from a value. For example, panel "Modes" with
                    // value "a" gives "cb_Modes_a".
                    cb.Name = string.Format("cb_{0}_{1}", this.Name, val);
                    cb.Text = key;
                    cb.UseVisualStyleBackColor = true;
                    cb.CheckedChanged += new EventHandler(cb_CheckedChanged);

                    this.Controls.Add(cb);
                    // Each box is placed directly below the previous one, offset by that box's
                    // height.
                    controlLoc = new Point(controlLoc.X, controlLoc.Y + cb.Height);
                }
            }
        }



        /// <summary>
        /// Checking or unchecking any box, including programmatically in Clean and SetInitialValue,
        /// raises ValueChanged with null event args.
        /// </summary>
        void cb_CheckedChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, null);
        }

        public void SetInitialValue(string initialValue)
        {
            // Unchecking everything first keeps earlier selections from surviving a reload.
            Clean();

            // initialValue must not be null, or Split throws. Values that match no box are
            // skipped.
            foreach (string value in initialValue.Split(','))
            {
                Control[] cbs = this.Controls.Find(string.Format("cb_{0}_{1}", this.Name, value), true);

                if (cbs != null && cbs.Length > 0)
                {
                    CheckBox cb = cbs[0] as CheckBox;
                    cb.Checked = true;
                }
            }
        }

        private void Clean()
        {
            foreach (Control c in this.Controls)
            {
                if (c is CheckBox)
                {
                    CheckBox cb = c as CheckBox;
                    if (cb.Checked)
                        cb.Checked = false;
                }
            }
        }

        /// <summary>
        /// Output order follows the order the boxes were added, not the order given to
        /// SetInitialValue. For example, checked labels "A"→"1" and "C"→"3" give "1,3".
        /// </summary>
        public string GetValue()
        {
            string retString = string.Empty;
            foreach (Control c in this.Controls)
            {
                if (c is CheckBox)
                {
                    CheckBox cb = c as CheckBox;
                    if (cb.Checked)
                    {
                        if (retString != string.Empty)
                            retString += ",";

                        retString += PossibleValues[cb.Text];
                    }
                }
            }
            return retString;
        }

        public bool ReadOnly
        {
            get
            {
                // Only the first check box is consulted. With no boxes the getter reports false.
                foreach (Control c in this.Controls)
                {
                    if (c is CheckBox)
                    {
                        CheckBox cb = c as CheckBox;
                        return !cb.Enabled;
                    }
                }
                return false;
            }
            set
            {
                foreach (Control c in this.Controls)
                {
                    if (c is CheckBox)
                    {
                        CheckBox cb = c as CheckBox;
                        cb.Enabled = !value;
                    }
                }
            }
        }

        /// <summary>
        /// Focuses the first check box; it does nothing if there are none.
        /// </summary>
        public void SetFocus()
        {
            foreach (Control c in this.Controls)
            {
                if (c is CheckBox)
                {
                    CheckBox cb = c as CheckBox;
                    cb.Focus();
                    break;
                }
            }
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

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
