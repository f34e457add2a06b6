/*
 * Presents a text-based field as a TextBox that implements IValueControl explicitly, so its Init,
 * GetValue and style methods are reachable only through an IValueControl reference. ValueChanged
 * is raised when focus leaves the box, not on each keystroke.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace ConfigureVDC
{
    public class TextBoxValueControl : TextBox,IValueControl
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

            this.Leave += new EventHandler(TextBoxValueControl_Leave);
            this.ResumeLayout(false);

        }

        public TextBoxValueControl()
        {
            InitializeComponent();
        }
        private void TextBoxValueControl_Leave(object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, null);
            }
        }
        #region Events

        #region ValueChanged Event
        public event EventHandler ValueChanged;
        #endregion
        #endregion

        #region Implementation
        /// <summary>
        /// Ignores the initialization value.
        /// </summary>
        void IValueControl.Init(object initializationValue)
        {
           
        }
   
        void IValueControl.SetInitialValue(string initialValue)
        {
            Text = initialValue;
        }

        string IValueControl.GetValue()
        {
            return Text;
        }

        bool IValueControl.ReadOnly 
        {
            get
            {
                // Inside the class this name binds to TextBox.ReadOnly, not to this explicit
                // implementation, so it does not recurse.
                return ReadOnly;
            }
            set
            {
                ReadOnly = value;
                // A disabled box cannot take focus, so while read-only its Leave event and
                // therefore ValueChanged cannot fire.
                Enabled = !value;
            }
        }

        void IValueControl.SetFocus()
        {
            Focus();
        }

        void IValueControl.SetErrorStyle()
        {
            BackColor = Color.LightPink;
        }

        void IValueControl.SetChangedStyle()
        {
            BackColor = Color.Lavender;
        }

        void IValueControl.SetUnChangedStyle()
        {
            BackColor = Color.White;
        }
        #endregion
    }
}
