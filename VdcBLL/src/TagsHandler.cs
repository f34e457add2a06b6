using System;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.Business_Entities;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcCommon.Interfaces;
using VdcCommon.VdcAction;
using VdcCommon.Errors;

namespace VdcBLL
{
    /// <summary>
    /// Implements the BLL part of the tags management module
    /// Mainly updates TagsDirector and updates the DAL
    /// Finally should be called through the appropriate commands which all should handle tags 
    /// </summary>
    public class TagsHandler: ITagsHandler
    {
        /// <summary>
        /// Changes the parent only in the in-memory TagsDirector; nothing here writes the move to
        /// the database.
        /// </summary>
        public void MoveTag(int tagId, int newParent)
        {
            TagsDirector.Instance.MoveTag(tagId, newParent);
        }

        public VdcDAL.tags GetTagByTagName(string tagName)
        {            
            return TagsDirector.Instance.GetTagByName(tagName);
        }

        /// <summary>
        /// Returns a comma-separated id string from TagsDirector, which callers pass straight to
        /// the DbFacade queries that take tag id lists.
        /// </summary>
        public string GetTagIdsAndChildrenIdsByRegExp(string tagNameRegExp)
        {
            return TagsDirector.Instance.GetTagIdsAndChildrenIdsByRegExp(tagNameRegExp);
        }

        /// <summary>
        /// The string holds the tag's own id and the ids of its descendants, comma separated, for
        /// example "4,7,9".
        /// </summary>
        public string GetTagIdAndChildrenIds(int tagId)
        {
            return TagsDirector.Instance.GetTagIdAndChildrenIds(tagId);
        }

        /// <summary>
        /// Checks if a tag or any of its children is attached to a user
        /// </summary>
        /// <param name="tagId">the root tag</param>
        /// <param name="userId">the user id we want to check</param>
        /// <returns>if the user is attached to tag or any of its children</returns>
        public static bool IsUserAttachedToTag(int tagId, Guid userId)
        {
            return DbFacade.Instance.GetTagsByUserId(userId.ToString()).Exists(t => TagsDirector.Instance.GetTagIdAndChildrenIdsAsSet(tagId).Contains(t.tag_id));
        }

        /// <summary>
        /// Checks if a tag or any of its children is attached to an AD group
        /// </summary>
        /// <param name="tagId">the root tag</param>
        /// <param name="groupId">the group id we want to check</param>
        /// <returns>if the ADgroup is attached to tag or any of its children</returns>
        public static bool IsUserGroupAttachedToTag(int tagId, Guid groupId)
        {
            return DbFacade.Instance.GetTagsByUserGroupId(groupId.ToString()).Exists(t => TagsDirector.Instance.GetTagIdAndChildrenIdsAsSet(tagId).Contains(t.tag_id));
        }

        /// <summary>
        /// Checks if a tag or any of its children is attached to a Vm
        /// </summary>
        /// <param name="tagId">the root tag</param>
        /// <param name="vmId">the vm id we want to check</param>
        /// <returns>if the vm is attached to tag or any of its children</returns>
        public static bool IsVmAttachedToTag(int tagId, Guid vmId)
        {
            return DbFacade.Instance.GetTagsByVmId(vmId.ToString()).Exists(t => TagsDirector.Instance.GetTagIdAndChildrenIdsAsSet(tagId).Contains(t.tag_id));
        }

        /// <summary>
        /// Checks if a tag or any of its children is attached to a Vds
        /// </summary>
        /// <param name="tagId">the root tag</param>
        /// <param name="vdsId">the vds id we want to check</param>
        /// <returns>if the vds is attached to tag or any of its children</returns>
        public static bool IsVdsAttachedToTag(int tagId, int vdsId)
        {
            return DbFacade.Instance.GetTagsByVdsId(vdsId.ToString()).Exists(t => TagsDirector.Instance.GetTagIdAndChildrenIdsAsSet(tagId).Contains(t.tag_id));
        }
    }
}
