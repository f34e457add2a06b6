/*
 * Updates an existing tag's fields from the parameters, first in TagsDirector's in-memory tree and
 * then in the database. CanDoAction allows the update only when no other tag has the new name, a
 * row with the tag's id exists, and that row is not marked read-only.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// Class for updating a tag
    /// Checks that tag being updated is not readonly and has a unique tag name
    /// </summary>
    internal class UpdateTagCommand : TagsCommandOperationBase
    {
        internal UpdateTagCommand(TagsOperationParameters parameters)
            : base(parameters) 
        { }

        protected TagsOperationParameters TagsOperationParameters
        {
            get { return Parameters as TagsOperationParameters; }
        }
        
        protected override void ExecuteCommand()
        {
            // Updating the in-memory director
            TagsDirector.Instance.UpdateTag(Tag);
            // The in-memory update runs before the database write.
            DbFacade.Instance.UpdateTag(Tag);
            Succeeded = true;
        }

        protected override bool CanDoAction()
        {
            tags temp = DbFacade.Instance.GetTagByTagName(TagsOperationParameters.Tag.tag_name);
            // A name match on the tag's own id is allowed, so saving a tag with its unchanged name
            // passes. For example, tag 5 renamed to a name held by tag 7 is rejected.
            if (temp != null && temp.tag_id != TagsOperationParameters.Tag.tag_id)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_NAME_BEING_USED.ToString());
                return false;
            }
            // A tag id with no row is rejected.
            temp = DbFacade.Instance.GetTagByTagId(TagsOperationParameters.Tag.tag_id);
            if (temp == null)
            {
                return false;
            }
            // The stored row decides read-only, not the incoming object, and a null IsReadonly
            // counts as writable.
            if (temp.IsReadonly!=null && temp.IsReadonly.Value)
            {

                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_UPDATE_TAG_READONLY_NOT_ALLOWED.ToString());
                return false;
            }
            return true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.TAG_UPDATED : AuditLogType.TAG_UPDATE_FAILED;
            }
        }
    }
}
