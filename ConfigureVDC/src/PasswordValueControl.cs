/*
 * A masked text box edits a password as plain string text. It raises ValueChanged when focus
 * leaves the box, not on each keystroke. Setting it read-only through the interface also disables
 * it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ConfigureVDC
{
    public class PasswordValueControl : TextBox, IValueControl
    {
        private System.ComponentModel.IContainer components;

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
            // PasswordValueControl
            // 
            PasswordChar = '●';
            UseSystemPasswordChar = true;
            this.Leave += new EventHandler(PasswordValueControl_Leave);
            this.ResumeLayout(false);

        }

        public PasswordValueControl()    : base()
        {
            InitializeComponent();
        }

        #region IValueControl Members

        public event EventHandler ValueChanged;

        public void Init(object initializationValue)
        {
            // no init is needed;
        }

        public void SetInitialValue(string initialValue)
        {
            // Setting Text here does not raise ValueChanged, because only the Leave handler raises
            // it.
            this.Text = initialValue;
        }

        public string GetValue()
        {
            return this.Text;
        }

        /// <summary>
        /// This is an explicit interface implementation, so only calls through IValueControl also
        /// toggle Enabled. Setting TextBox.ReadOnly directly leaves the box enabled. The getter
        /// reads TextBox.ReadOnly.
        /// </summary>
        bool IValueControl.ReadOnly
        {
            get
            {
                return this.ReadOnly;
            }
            set
            {
                this.ReadOnly = value;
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
            this.BackColor = Color.White ;
        }


        #endregion

        /// <summary>
        /// Fires on every focus loss, whether or not the text changed, with null event args.
        /// </summary>
        private void PasswordValueControl_Leave(object sender, EventArgs e)
        {
            if  ( ValueChanged != null )
                ValueChanged ( this, null);
        }
    }
}
