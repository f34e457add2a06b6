/*
 * Shows a choice field as a row of radio buttons inside a panel and exposes them through
 * IValueControl. Init builds one button per dictionary entry, labelling it with the name and
 * encoding the value in the button's control name. SetInitialValue finds a button by that encoded
 * name, and GetValue maps the checked button's label back to its value. Each CheckedChanged is
 * forwarded as ValueChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace ConfigureVDC
{
    public class ChoiceValueControl : Panel,IValueControl
    {
        #region Class members
        private IContainer components=null;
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
            this.SuspendLayout();
            // 
            // ChoiceValueControl
            //                    
            this.Size = new System.Drawing.Size(270, 25);

            this.ResumeLayout(false);

        }
        
        public ChoiceValueControl()
        {
            InitializeComponent();
        }
   
        #region Events

        #region ValueChanged Event
        public event EventHandler ValueChanged;
        #endregion
        #endregion

        #region Implementation
        protected Dictionary<string, string> PossibleValues { get; set; }

        /// <summary>
        /// Anything other than a Dictionary&lt;string,string&gt; leaves PossibleValues null and
        /// adds no buttons; calling Init again adds a second set of buttons beside the first.
        /// </summary>
        public void Init(object initializationValue)
        {
            PossibleValues = initializationValue as Dictionary<string, string>;
            if (PossibleValues != null && PossibleValues.Count > 0)
            {
                // Buttons are laid out left to right on one row starting at (4,2), each shifted by
                // the previous button's width plus 20 pixels.
                int x = 4;
                int y = 2;
                foreach(string s in PossibleValues.Keys)
                {
                    string possibleValue = PossibleValues[s];
                    RadioButton rb = new RadioButton();
                    rb.AutoSize = true;
                    rb.Location = new Point(x,y);
                    // The name embeds this panel's Name as it is at Init time, so Name must be set
                    // before Init and kept afterwards for SetInitialValue to find the buttons;
                    // panel "mode" and value "1" give "rb_mode_1".
                    rb.Name = string.Format("rb_{0}_{1}",this.Name,possibleValue);
                    rb.Text = s;
                    rb.UseVisualStyleBackColor = true;
                    rb.CheckedChanged += new EventHandler(rb_CheckedChanged);
                    Controls.Add(rb);
                    x += (rb.Width + 20);
                }
            }
            
        }

        /// <summary>
        /// Fires for the button being unchecked as well as the one being checked, so one change of
        /// selection can raise ValueChanged twice, and SetInitialValue raises it too.
        /// </summary>
        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, null);
            }
        }

        public void SetInitialValue(string initialValue)
        {
            // Unchecking everything first means an initial value with no matching button leaves
            // nothing selected, and GetValue then returns an empty string.
            Clean();
            Control[] cont = this.Controls.Find(string.Format("rb_{0}_{1}", this.Name, initialValue), true);
            if (cont != null && cont.Length > 0)
            {
                RadioButton rb = cont[0] as RadioButton;
                rb.Checked = true;
            }
        }
        private void Clean()
        {
            foreach (Control cont in Controls)
            {
                if (cont is RadioButton)
                {
                    RadioButton rb = cont as RadioButton;
                    if (rb.Checked)
                    {
                        rb.Checked = false;
                    }
                }
            }
        }
        public string GetValue()
        {
            foreach (Control cont in Controls)
            {
                if (cont is RadioButton)
                {
                    RadioButton rb = cont as RadioButton;
                    if (rb.Checked)
                    {
                        // The label is a dictionary key, so the lookup returns the stored value,
                        // e.g. "Low" gives "1".
                        return PossibleValues[rb.Text];
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Reading reports only the first radio button, since the setter enables or disables all of
        /// them together; with no buttons it reports false.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                // Check first radio button
                foreach (Control cont in Controls)
                {
                    if (cont is RadioButton)
                    {
                        RadioButton rb = cont as RadioButton;
                        return !rb.Enabled;
                    }
                }
                return false;
            }
            set 
            {
                foreach (Control cont in Controls)
                {
                    if (cont is RadioButton)
                    {
                        RadioButton rb = cont as RadioButton;
                        rb.Enabled = !value; 
                    }
                }
            }
        }

        public void SetFocus()
        {
            foreach (Control cont in Controls)
            {
                if (cont is RadioButton)
                {
                    RadioButton rb = cont as RadioButton;
                    rb.Focus();
                    break;
                }
            }
        }

        public void SetErrorStyle()
        {
            BackColor = Color.LightPink;
        }

        public void SetChangedStyle()
        {
            BackColor = Color.Lavender;
        }

        public void SetUnChangedStyle()
        {
            BackColor = System.Drawing.SystemColors.ControlLightLight;
        }

        #endregion

    }
}
