using System;
using System.Linq;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// Class for removing a tag
    /// The entire subtree attached to tag should be removed
    /// </summary>
    internal class RemoveTagCommand : TagsCommandBase
    {
        internal RemoveTagCommand(TagsActionParametersBase parameters)
            : base(parameters) { }

        /// <summary>
        /// The id list has to be read before RemoveTag, because the director no longer knows the
        /// subtree once the tag is removed from it.
        /// </summary>
        protected override void ExecuteCommand()
        {
            string tagIdAndChildrenIds;
            string[] tagIdAndChildrenIdsArray;
            if (TagId!=null)
            {
                tagIdAndChildrenIds = TagsDirector.Instance.GetTagIdAndChildrenIds((int)TagId);
                // Remove tag from Director 
                TagsDirector.Instance.RemoveTag(Tag.tag_id);                
                // For example, "4,7,9" deletes tags 4, 7 and 9 one row at a time, so a failure
                // partway leaves some of them in the DB.
                tagIdAndChildrenIdsArray = tagIdAndChildrenIds.Split(',');
                // Remove the row from the DB 
                // Remove All tag children as well
                foreach (string tagId in tagIdAndChildrenIdsArray)
                {
                    DbFacade.Instance.RemoveTag(int.Parse(tagId));
                }
                Succeeded = true;
            }
        }

        protected override bool CanDoAction()
        {
            bool returnValue = true;
            // Test that tag exists before trying to remove it
            if (TagId==null || DbFacade.Instance.GetTagByTagId((int)TagId)==null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_USER_NOT_EXIST.ToString());
                returnValue = false;
            }
            return returnValue;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get { return Succeeded ? AuditLogType.TAG_REMOVED : AuditLogType.TAG_REMOVE_FAILED; }
        }
    }
}
