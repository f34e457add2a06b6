/*
 * Removes the tag–permission map row for each permission id in EntitiesList that is currently
 * mapped to the tag. Succeeded becomes true only if at least one row was removed, and noActionDone
 * is left unchanged.
 */
using System;
using System.Linq;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// Class for deataching a ag from a permission
    /// </summary>
    internal class DetachTagFromPermissionsCommand : AttachDetachTagToEntityCommandBase
    {
        internal DetachTagFromPermissionsCommand(AttachEntityToTagParameters parameters)
            : base(parameters) 
        { 
        }
        
        protected override void ExecuteCommand()
        {
            foreach (Guid permissionId in EntitiesList)
            {
                // TagId is checked inside the loop, so a null TagId turns every pass into a no-op
                // and Succeeded stays false.
                if (TagId != null)
                {
                    if (DbFacade.Instance.GetTagsByTagIdAndPermissionId((int)TagId, permissionId) != null)
                    {
                        DbFacade.Instance.GetPermissionById(permissionId);

                        DbFacade.Instance.RemoveTagFromPermission(new tags_permissions_map(permissionId, (int)TagId));
                        Succeeded = true;
                    }
                }
            }
        }
    }
}
