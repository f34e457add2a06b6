/*
 * Returns the permissions held by a directory element, dropping those tied to a tag of type TagDC.
 * Each permission's tags are loaded from the database first; permissions with no tags or only
 * other tag types are kept in their original order.
 */
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcUtils;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    /// <summary>
    /// UI methods interface
    /// </summary>
    internal class GetPermissionsByAdElementIdQuery : QueriesCommandBase
    {
        internal GetPermissionsByAdElementIdQuery(MultilevelAdministrationByAdElementIdParameters parameters)
            : base(parameters)
        {
        }
        protected override void ExecuteQueryCommand()
        {
            List<permissions> permissions = DbFacade.Instance.GetPermissionsByAdElementId(((MultilevelAdministrationByAdElementIdParameters)Parameters).AdElementId);
            List<permissions> filteredResult = new List<permissions>();
            foreach (permissions permission in permissions)
            {
                // The check below reads permission.Tags, so this load must come first; Tags left
                // null counts as having no tags.
                PermissionsCommandBase.UpdateTagsFromDb(permission);
                bool addPermission = false;
                if (permission.Tags == null)
                {
                    addPermission = true;
                }
                else if (permission.Tags.FirstOrDefault(tag => tag.type == TagsType.TagDC) == null)
                {
                    addPermission = true;
                }
                if (addPermission)
                {
                    filteredResult.Add(permission);
                }
            }
            QueryReturnValue.ReturnValue = filteredResult;
        }
    }
}
