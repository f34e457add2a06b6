/*
 * Provides a link button whose Flag value sets its visibility, caption and tooltip for one
 * snapshot state.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Brironor.WebControls
{
    public class SnapshotActionButton : LinkButton
    {
        /// <summary>
        /// The setter compares against these named values, so only these five values change the
        /// button.
        /// </summary>
        public enum ButtonStatus
        {
            Merge = -1,
            Available = 0,
            Previewing = 1,
            Current = 2,
            Undo = 3,
        }

        private ButtonStatus _flag;
        public ButtonStatus Flag
        {
            get
            {
                return _flag;
            }
            // Flag itself is a plain field and is not kept across postbacks, while the text and
            // tooltip it sets are held in the control's view state.
            set
            {
                _flag = value;
                if (value == ButtonStatus.Current)
                {
                    this.Visible=false;
                    this.Text = "Current";
                    this.ToolTip = "The current snapshot";
                }
                else if (value == ButtonStatus.Previewing)
                {
                    this.Visible = true;
                    this.Text = "Confirm";
                    this.ToolTip = "Accept this snapshot";
                }
                else if (value == ButtonStatus.Available)
                {
                    this.Visible=true;
                    this.Text = "Preview";
                    this.ToolTip = "Preview this snapshot";
                }
                else if (value == ButtonStatus.Merge)
                {
                    this.Visible = true;
                    this.Text = "Merge";
                    this.ToolTip = "Merge all preceding snapshots to this point.";
                }
                else if (value == ButtonStatus.Undo)
                {
                    // Undo leaves Visible unchanged, so a button hidden as Current stays hidden
                    // after switching to Undo.
                    this.Text = "Undo";
                    this.ToolTip = "Undo the previous selection and return to the original snapshot";
                }
            }
        }
    }
}
