/*
 * A user control that shows one configuration field as a caption, a value editor, an error label
 * and a revert link. Assigning FieldData builds the editor, chosen by the field's type, and
 * subscribes to its ValueChanged event. SetInitialValue then loads a value into both the editor
 * and the field and validates it. Each later edit is checked by the field: valid edits are stored
 * and styled as changed or unchanged, invalid ones show the error and set HasError. SetFocus
 * relies on FieldData having been set first, since only then does the editor exist.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ConfigureVDC
{
    public partial class UCField : UserControl
    {
        /// <summary>
        /// Stays null until FieldData is assigned; Initialized is derived from it.
        /// </summary>
        private BaseField fieldData;
        private bool hasError;
        private IValueControl ValueControl;

        public UCField()
        {
            InitializeComponent();
        }

        public BaseField FieldData
        {
            get { return fieldData; }
            set
            {
                fieldData = value;
                UpdateControls();
            }
        }

        public bool HasError
        {
            get { return hasError; }
        }

        private bool Initialized
        {
            get { return fieldData != null; }
        }

        private void UpdateControls()
        {
            // Only the first non-null FieldData assignment builds the editor and sets the caption;
            // a later assignment swaps the data but keeps the existing editor and label text.
            if (Initialized && ValueControl == null)
            {
                if (fieldData is StringField || fieldData is IntField ||
                    fieldData is PositiveIntField || fieldData is MACRangeField)
                {
                    ValueControl = new TextBoxValueControl();
                }
                else if (fieldData is MultiChoiceField)
                {
                    ValueControl = new MultiChoiceValueControl();
                    ValueControl.Init(((MultiChoiceField)fieldData).PossibleValues);
                }
                else if (fieldData is ChoiceField)
                {
                    ValueControl = new ChoiceValueControl();
                    ValueControl.Init(((ChoiceField)fieldData).PossibleValues);
                }
                else
                {
                    // Any field type not listed above falls through to the password editor.
                    ValueControl = new PasswordValueControl();
                }
                ((Control)ValueControl).Location = new Point(320, 4);
                ((Control)ValueControl).MinimumSize = new System.Drawing.Size(270, 21);
                ValueControl.ValueChanged += new EventHandler(ValueControl_ValueChanged);
                this.Controls.Add((Control)ValueControl);
                lblFieldDisplayName.Text = fieldData.DisplayName;
                string tooltip = fieldData.FieldToolTip;
                keyToolTip.SetToolTip(lblFieldDisplayName, tooltip);
                ValueControl.ReadOnly = fieldData.ReadOnly;
                if (fieldData.ReadOnly) lblRevert.Visible = false;
            }
        }

        private void ValueControl_ValueChanged(object sender, EventArgs e)
        {
            if (Initialized)
            {
                string errorMsg;
                // The field is updated only when the edit validates, so after an invalid edit it
                // still holds the last valid value.
                if (fieldData.IsNewValueValid(ValueControl.GetValue(), out errorMsg))
                {
                    fieldData.Value = ValueControl.GetValue();
                    SetValid();
                }
                else
                {
                    SetError(errorMsg, false);
                }
            }
        }

        public void SetInitialValue(string initialValue)
        {
            if (Initialized)
            {
                ValueControl.SetInitialValue(initialValue);
                // Both sides receive the value. Validity is then checked with IsValid on the
                // stored value, not IsNewValueValid on a candidate.
                fieldData.SetInitialValue(initialValue);
                string errorMsg;
                if (!fieldData.IsValid(out errorMsg))
                {
                    // isInit is true here, so an invalid starting value shows its error with
                    // revert disabled.
                    SetError(errorMsg, true);
                }
                else
                {
                    SetValid();
                }
                string revertToolTipText = fieldData.RevertToolTipText;
                revertToolTip.SetToolTip(lblRevert, revertToolTipText);
            }

        }

        private void SetValidStyle()
        {
            if (Initialized)
            {
                lblError.Visible = false;
                // The editor's style and the revert link follow IsChanged, so reverting to the
                // original value greys the link again.
                if (fieldData.IsChanged)
                {
                    ValueControl.SetChangedStyle();
                    lblRevert.Enabled = true;
                    revertToolTip.Active = true;
                }
                else
                {
                    ValueControl.SetUnChangedStyle();
                    lblRevert.Enabled = false;
                    revertToolTip.Active = false;
                }
            }
        }

        private void SetValid()
        {
            hasError = false;
            SetValidStyle();
        }

        private void SetErrorStyle(string errorMessage, bool isInit)
        {
            ValueControl.SetErrorStyle();
            lblError.Text = errorMessage;
            lblError.Visible = true;
            // After a failed edit, revert stays available so the user can go back; after a failed
            // initial load there is nothing to revert to.
            lblRevert.Enabled = !isInit;
            revertToolTip.Active = !isInit;
        }

        private void SetError(string errorMessage, bool isInit)
        {
            hasError = true;
            SetErrorStyle(errorMessage, isInit);
        }

        private void lblRevert_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Reverting goes through SetInitialValue, so validation, styling and the revert
            // tooltip are all recomputed.
            SetInitialValue(fieldData.OriginalValue);
        }

        public void SetFocus()
        {
            ValueControl.SetFocus();
        }

    }
}
