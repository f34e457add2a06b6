using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Collections;

namespace Brironor.WebControls
{
    /// <summary>
    /// Arranges a note box for the target text box.
    /// </summary>
    /// <remarks>
    /// You need to attach a text box to the target via <see cref="TargetTextBoxId"/> property. Also, you should
    /// attach a label (<see cref="Label"/>) control to the text box control via <see cref="BoxId"/> property.
    /// </remarks>
#pragma warning disable 612, 618
    [Obsolete]
    [TargetControlType(typeof(Label))]
#pragma warning restore 612, 618
    public class NoteBoxExtender : ExtenderControl
    {
        #region Construction
        public NoteBoxExtender() :
            base() { }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the target text box id. 
        /// </summary>
        public string TargetTextBoxId
        {
            get { return targetTextBoxId; }
            set { targetTextBoxId = value; }
        }

        /// <summary>
        /// Gets or sets the message box with the note.
        /// </summary>
        public string BoxId
        {
            get { return boxId; }
            set { boxId = value; }
        } 
        #endregion
        #region Fields
        private string boxId;
        private string targetTextBoxId;
        #endregion

        #region Protected Overrides
        /// <summary>
        /// The script is loaded as an embedded resource of this assembly. The resource name must
        /// match the one in the assembly manifest exactly.
        /// </summary>
        protected override IEnumerable<ScriptReference> GetScriptReferences()
        {
            return new ScriptReference[] 
            {
                new ScriptReference(Page.ClientScript.GetWebResourceUrl(GetType(), "Brironor.WebControls.NoteBoxExtender.js"))
            };
        }
        /// <summary>
        /// The client behavior is attached to the target label. The text box and box ids are passed
        /// on as given, not turned into client IDs, so they must already be the ids the client
        /// script expects.
        /// </summary>
        protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
        {
            ScriptBehaviorDescriptor descriptor = new ScriptBehaviorDescriptor("Extenders.NoteBoxBehavior", targetControl.ClientID);
            descriptor.AddProperty("targetTextBoxId", this.targetTextBoxId);
            descriptor.AddProperty("boxId", this.boxId);
            return new ScriptDescriptor[]
            {
                descriptor
            };
        }
        #endregion
    }
}
