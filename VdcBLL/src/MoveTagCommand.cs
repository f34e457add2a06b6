/*
 * Moves a tag to a new parent in the tag tree held by TagsDirector. CanDoAction rejects a new
 * parent equal to the tag itself, and also rejects the move when TagsDirector.IsTagDescestorOfTag
 * holds for the tag and the new parent. ExecuteCommand records the old parent's name before
 * delegating the move. The two name properties feed the NewParentTagName and OldParnetTagName
 * custom log fields.
 */
using System.Linq;
using VdcCommon.Errors;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// This class moves a tag in the tag tree when a Drag and Drop is performed
    /// </summary>
    [CustomLogField("NewParentTagName")]
    [CustomLogField("OldParnetTagName")]
    internal class MoveTagCommand : TagsCommandBase
    {
        /// <summary>
        /// Stays "[null]" when the tag has no parent or the parent cannot be found. It is set only
        /// while ExecuteCommand runs, so reading it earlier gives "[null]".
        /// </summary>
        string _oldParnetTagName = "[null]";
        
        internal MoveTagCommand(MoveTagParameters parameters)
            : base(parameters) { }

        protected override bool CanDoAction()
        {
            bool valid = true;
            if (MoveTagParameters.NewParentId == MoveTagParameters.TagId)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_CAN_NOT_DO_ACTION_CAN_NOT_MOVE_TAG_TO_SELF.ToString());
                valid = false;
            }
            // Both checks always run, so both can add a message. They share one message key.
            if (TagsDirector.Instance.IsTagDescestorOfTag(MoveTagParameters.TagId, MoveTagParameters.NewParentId))
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_CAN_NOT_DO_ACTION_CAN_NOT_MOVE_TAG_TO_SELF.ToString());
                valid = false;
            }
            return valid;
        }

        private MoveTagParameters MoveTagParameters
        {
            get { return Parameters as MoveTagParameters; }
        }

        public string OldParnetTagName
        {
            get { return _oldParnetTagName; }
        }

        public string NewParentTagName
        {
            get
            {
                // The parent is looked up on each read rather than cached, so after the move this
                // still names the requested parent, or "[null]" if that id is unknown.
                tags tempTag = TagsDirector.Instance.GetTagById(MoveTagParameters.NewParentId);
                if (tempTag != null)
                {
                    return tempTag.tag_name;
                }
                return "[null]";
            }
        }
        /// <summary>
        /// Initialize _oldParnetTagName with oldParentTag.Tag_Name from the db
        /// </summary>
        private void InitOldParentTagName()
        {
            if (Tag != null && Tag.parent_id != null)
            {
                tags oldParentTag = TagsDirector.Instance.GetTagById((int)Tag.parent_id);
                if (oldParentTag != null)
                    _oldParnetTagName = oldParentTag.tag_name;
            }
        }
        protected override void ExecuteCommand()
        {
            // Runs before the move so the parent it captures is the one the tag had before
            // MoveTag.
            InitOldParentTagName();
           
            TagsDirector.Instance.MoveTag(MoveTagParameters.TagId, MoveTagParameters.NewParentId);
           
            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.TAG_MOVED : AuditLogType.TAG_MOVE_FAILED;
            }
        }
    }
}
