using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// Class for adding a new tag
    /// Checks that the new tag has a unique tag name!
    /// </summary>
    internal class AddTagCommand : TagsCommandOperationBase
    {
        internal AddTagCommand(TagsOperationParameters parameters)
            : base(parameters) 
        { }

        /// <summary>
        /// Writes to the DB first, so the director only receives the tag after the insert succeeds.
        /// </summary>
        protected override void ExecuteCommand()
        {
           
            // Adding to the DB
            DbFacade.Instance.AddTag(Tag);
            // Updating the in-memory director
            TagsDirector.Instance.AddTag(Tag);
            Succeeded = true;
        }

        protected override bool CanDoAction()
        {
            // Any existing tag with the same name blocks the add. Two adds running at once can
            // still both pass this check.
            tags temp = DbFacade.Instance.GetTagByTagName((Parameters as TagsOperationParameters).Tag.tag_name);
            if (temp != null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_NAME_BEING_USED.ToString());
                return false;
            }
            return true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.TAG_ADDED : AuditLogType.TAG_ADD_FAILED;
            }
        }
    }
}
